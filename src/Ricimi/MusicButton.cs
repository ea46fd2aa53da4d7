/*
 * Keeps the music button's on/off state and sprite in step with Commondata.game_music: Start reads
 * the setting, Toggle flips it, pauses or unpauses the music and saves it, and ToggleSprite flips
 * only the visual state.
 */
using UnityEngine;

namespace Ricimi
{
	// This component toggles game music
	// This component is attached to the Music Button
	public class MusicButton : MonoBehaviour
	{
		private SpriteSwapper m_spriteSwapper;
		private bool m_on;

		private void Start()
		{
			m_spriteSwapper = GetComponent<SpriteSwapper>();
			m_on = (Commondata.game_music == 1) ? true : false;
			if (!m_on)
			{
				m_spriteSwapper.SwapSprite();
			}

		}

        public void Toggle()
		{
			m_on = !m_on;

			if (!m_on)
			{
				Commondata.game_music = 0;
				Singleton<AudioManager>.Instance.PauseMusic();
			}
			else
			{
				Commondata.game_music = 1;
				Singleton<AudioManager>.Instance.UnpauseMusic();
			}
			PlayerPrefs.SetInt("Paopao_music", Commondata.game_music);
        }

		/// <summary>
		/// Changes no setting or audio; MusicManager calls this after its slider has already
		/// changed the music.
		/// </summary>
		public void ToggleSprite()
		{
			m_on = !m_on;
			m_spriteSwapper.SwapSprite();
		}
	}
}
