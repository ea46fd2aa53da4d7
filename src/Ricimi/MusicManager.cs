using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
	// This component toggles the music when the slider on the settings dialog is dragged by the player
	// This component is attached to the Music Slider
	public class MusicManager : MonoBehaviour
	{
		private Slider m_musicSlider;
		private GameObject m_musicButton;

        public AudioClip uiBg;
		private void Start()
		{
			m_musicSlider = GetComponent<Slider>();
			m_musicButton = GameObject.Find("MusicButton/Button");
		}

		private void OnEnable()
		{
			if (m_musicSlider == null)
			{
				m_musicSlider = GetComponent<Slider>();
			}

			// Values other than 0 or 1 leave the slider where it is.
			if (Commondata.game_music == 1)
			{
				m_musicSlider.value = 1f;
			}
			else if (Commondata.game_music == 0)
			{
				m_musicSlider.value = 0f;
			}
		}

		/// <summary>
		/// The button sprite flips only when the slider's end changes the setting, not when OnEnable matches the slider to it.
		/// </summary>
		public void SwitchMusic()
		{
			if(m_musicButton != null && m_musicSlider.value == 1 - Commondata.game_music)
			{
				m_musicButton.GetComponent<MusicButton>().ToggleSprite();
			}

			// Only the end values 0 and 1 change the setting; anything between still rewrites the
			// saved value unchanged.
			if(m_musicSlider.value == 0)
			{
				Commondata.game_music = 0;
                Singleton<AudioManager>.Instance.stopMusic();
			}
			else if(m_musicSlider.value == 1)
			{
				Commondata.game_music = 1;
                Singleton<AudioManager>.Instance.PlayMusic(uiBg, 1f);

            }
            PlayerPrefs.SetInt("Paopao_music", Commondata.game_music);
        }
	}
}
