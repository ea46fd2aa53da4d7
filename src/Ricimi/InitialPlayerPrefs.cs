using UnityEngine;

namespace Ricimi
{
	// This class contains the initial player preferences for the current version of the game.
	public class InitialPlayerPrefs : MonoBehaviour
	{
		/// <summary>
		/// Seeds both switches to on the first time only, so later player choices are never
		/// overwritten.
		/// </summary>
		private void Awake()
		{
			if (!PlayerPrefs.HasKey("music_on"))
			{
				PlayerPrefs.SetInt("music_on", 1);
			}

			if (!PlayerPrefs.HasKey("sound_on"))
			{
				PlayerPrefs.SetInt("sound_on", 1);
			}
		}
	}
}
