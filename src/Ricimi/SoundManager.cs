using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
	// This component toggles the sound when the slider on the settings dialog is dragged by the player
	// This component is attached to the Sound Slider
	public class SoundManager : MonoBehaviour
	{
		private Slider m_soundSlider;
		private GameObject m_soundButton;

		private void Start()
		{
			m_soundSlider = GetComponent<Slider>();
			m_soundButton = GameObject.Find("SoundButton/Button");
		}

		private void OnEnable()
		{
			if (m_soundSlider == null)
			{
				m_soundSlider = GetComponent<Slider>();
			}

			if (Commondata.game_sound == 1)
			{
				m_soundSlider.value = 1f;
			}
			else if (Commondata.game_sound == 0)
			{
				m_soundSlider.value = 0f;
			}
		}

		public void SwitchSound()
		{
			if(m_soundButton != null && m_soundSlider.value == 1 - Commondata.game_sound)
			{
				m_soundButton.GetComponent<SoundButton>().ToggleSprite();
			}

			// Only 0 and 1 change the setting; a value between still rewrites the saved key.
			if(m_soundSlider.value == 0)
			{
				Commondata.game_sound = 0;
			}
			else if(m_soundSlider.value == 1)
			{
				Commondata.game_sound = 1;
			}
            PlayerPrefs.SetInt("Paopao_Sound", Commondata.game_sound);
        }
    }
}
