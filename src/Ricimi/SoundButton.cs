// The sound-effects button: the sound twin of MusicButton.
using UnityEngine;

namespace Ricimi
{
	public class SoundButton : MonoBehaviour
	{
		private SpriteSwapper m_spriteSwapper;
		private bool m_on;

		private void Start()
		{
			m_spriteSwapper = GetComponent<SpriteSwapper>();
			// Any stored value but 1 means off, and the sprite is swapped once so it shows that.
			m_on = Commondata.game_sound == 1;
			if (!m_on)
			{
				m_spriteSwapper.SwapSprite();
			}
		}

		public void Toggle()
		{
			m_on = !m_on;
			Commondata.game_sound = m_on ? 1 : 0;
			PlayerPrefs.SetInt("Paopao_Sound", Commondata.game_sound);
		}

		/// <summary>
		/// Unlike Toggle, this swaps the sprite but stores nothing in Commondata or PlayerPrefs.
		/// </summary>
		public void ToggleSprite()
		{
			m_on = !m_on;
			m_spriteSwapper.SwapSprite();
		}
	}
}
