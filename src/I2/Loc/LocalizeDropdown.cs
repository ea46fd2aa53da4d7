/*
 * Fills a UI Dropdown's options with translations of a list of terms. The options are refilled
 * whenever the localization manager raises its localize event or the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/Localize Dropdown")]
	public class LocalizeDropdown : MonoBehaviour
	{
		public List<string> _Terms = new List<string>();

		public void Start()
		{
			// The handler is added in Start and removed in OnDestroy, so it stays attached while
			// the object is disabled. The checks in OnLocalize skip that case.
			LocalizationManager.OnLocalizeEvent += OnLocalize;
			OnLocalize();
		}

		public void OnDestroy()
		{
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		}

		void OnEnable()
		{
			OnLocalize();
		}

		public void OnLocalize()
		{
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy)
				return;

			if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage))
				return;
			UpdateLocalization();
		}

		public void UpdateLocalization()
		{
			Dropdown Loc = GetComponent<Dropdown>();
			if (Loc == null)
				return;

			// Options are rebuilt in _Terms order, so the selected index keeps the same term after
			// a language change. RefreshShownValue updates the caption.
			Loc.options.Clear();
			foreach (string Term in _Terms)
			{
				string Translation = LocalizationManager.GetTermTranslation(Term);
				Loc.options.Add(new Dropdown.OptionData(Translation));
			}
			Loc.RefreshShownValue();
		}
	}
}
