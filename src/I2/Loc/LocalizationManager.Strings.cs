using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// A term that is translated into the current language when converted to a string.
	/// </summary>
	[System.Serializable]
	public struct LocalizedString
	{
		public string mTerm;
		public bool mRTL_IgnoreArabicFix;
		public int mRTL_MaxLineLength;
		public bool mRTL_ConvertNumbers;

		/// <summary>
		/// Translates at the moment of conversion, so the text follows whatever language is current
		/// then.
		/// </summary>
		public static implicit operator string(LocalizedString s)
		{
			return s.ToString();
		}
		/// <summary>
		/// Sets only the term. The RTL fields keep their defaults: false, 0 and false.
		/// </summary>
		public static implicit operator LocalizedString(string term)
		{
			LocalizedString str = new LocalizedString();
			str.mTerm = term;

			return str;
		}

		override public string ToString()
		{
			// Both flags are inverted here. mRTL_IgnoreArabicFix false applies the fix, and
			// mRTL_ConvertNumbers false passes true as the last argument.
			string t = LocalizationManager.GetTermTranslation(mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers);
			// Fills in parameters after translation.
			LocalizationManager.ApplyLocalizationParams(ref t, null);
			return t;
		}
	}


	/// <summary>
	/// The class allows us to call the translation using a script: ScriptLocalization.Get(Term)
	/// This allows us to keep the script references to the Term as we change the game's language
	/// </summary>
	public static class ScriptLocalization
    {
        /// <summary>
        /// Applies the RTL fix only while the current language is right-to-left. It uses no line
        /// limit (0) and keeps numbers.
        /// </summary>
        public static string Get(string Term)
        {
			return LocalizationManager.GetTermTranslation(Term, LocalizationManager.IsRight2Left, 0, false);
        }
        public static string Get(string Term, bool FixForRTL )
        {
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, 0, false);
        }
		public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL )
		{
			return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, false);
		}
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);
        }
    }

	public class RegisterGlobalParameters : MonoBehaviour, ILocalizationParamsManager
	{
		/// <summary>
		/// Registers at most once and then re-localizes everything so the new global parameters
		/// take effect. OnDisable removes it again.
		/// </summary>
		public virtual void OnEnable ()
		{
			if (!LocalizationManager.ParamManagers.Contains (this as ILocalizationParamsManager))
			{
				LocalizationManager.ParamManagers.Add (this as ILocalizationParamsManager);
				LocalizationManager.LocalizeAll (true);
			}
		}
		
		public virtual void OnDisable ()
		{
			LocalizationManager.ParamManagers.Remove (this as ILocalizationParamsManager);
		}

		/// <summary>
		/// Returns null for every name; subclasses override this to supply values.
		/// </summary>
		public virtual string GetParameterValue(string ParamName)
		{
			return null;
		}

	}

}
