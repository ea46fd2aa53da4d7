/*
 * Two UI components switch the localization manager's current language. One applies a fixed
 * language name, and the other lists the available languages in a Dropdown and applies whichever
 * one is picked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]
    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        void OnClick()
        {
            ApplyLanguage();
        }

		public void ApplyLanguage()
		{
			// The language is applied only when HasLanguage accepts it; otherwise the current
			// language stays.
			if(LocalizationManager.HasLanguage(_Language, true, true, true))
				LocalizationManager.CurrentLanguage = _Language;
		}
    }

	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
        void OnEnable()
        {
            Dropdown dropdown = GetComponent<Dropdown>();
            if (dropdown == null)
                return;

            string currLanguage = LocalizationManager.CurrentLanguage;

            // Sources are loaded first if none are loaded yet, so the language list is built from
            // them.
            if (LocalizationManager.Sources.Count == 0)
                LocalizationManager.UpdateSources();

			List<string> langs = LocalizationManager.GetAllLanguages(true);
            dropdown.ClearOptions();
            dropdown.AddOptions(langs);
            // IndexOf gives -1 when the current language is not in the list. OnValueChanged turns
            // a negative index into 0.
            dropdown.value = langs.IndexOf (currLanguage);

            // Removing before adding keeps a single listener even when the object is enabled many
            // times.
            dropdown.onValueChanged.RemoveListener (OnValueChanged);
            dropdown.onValueChanged.AddListener (OnValueChanged);
		}

        void OnValueChanged(int index)
        {
            Dropdown dropdown = GetComponent<Dropdown>();
            if (index < 0)
            {
                index = 0;
                dropdown.value = index;
            }

            // The option's display text is used directly as the language name.
            LocalizationManager.CurrentLanguage = dropdown.options[index].text;
        }
	}
}
