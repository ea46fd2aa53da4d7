// Stand-in for I2 Localization core: LocalizationManager, reading languages and terms from Resources/I2Languages.txt.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
    // The language source: header "Key;<language>;<language>...", then "<term>;<text>;<text>..." lines.
    public class LanguageSource
    {
        public List<string> mLanguages = new List<string>();
        public Dictionary<string, string[]> mTerms = new Dictionary<string, string[]>();

        public LanguageSource(string data)
        {
            string[] lines = data.Replace("\r", "").Split('\n');
            mLanguages.AddRange(lines[0].Split(';'));
            mLanguages.RemoveAt(0);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0) continue;
                string[] cells = lines[i].Split(';');
                mTerms[cells[0]] = cells;
            }
        }
    }

    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();
        public static event OnLocalizeCallback OnLocalizeEvent;
        public static List<LanguageSource> Sources = new List<LanguageSource>();
        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
        static string mCurrentLanguage;
        static bool mChangeCultureInfo;

        public static string CurrentLanguage
        {
            get
            {
                if (mCurrentLanguage == null)
                {
                    List<string> langs = GetAllLanguages(true);
                    string saved = PlayerPrefs.GetString("I2 Language", "");
                    // With no saved choice, the first listed language is taken, whereas I2
                    // Localization first tries the device's system language.
                    mCurrentLanguage = langs.Contains(saved) ? saved : langs.Count > 0 ? langs[0] : "";
                }
                return mCurrentLanguage;
            }
            set
            {
                string lang = SupportedLanguage(value, true);
                if (lang == null || lang == CurrentLanguage) return;
                mCurrentLanguage = lang;
                PlayerPrefs.SetString("I2 Language", lang);
                if (mChangeCultureInfo) SetCulture();
                LocalizeAll(true);
            }
        }

        /// <summary>
        /// Fixed to false here, so no language is treated as right-to-left; I2 Localization returns
        /// true for languages such as Arabic or Hebrew.
        /// </summary>
        public static bool IsRight2Left { get { return false; } }

        public static void UpdateSources()
        {
            Sources.Clear();
            TextAsset data = Resources.Load<TextAsset>("I2Languages");
            if (data != null) Sources.Add(new LanguageSource(data.text));
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            if (Sources.Count == 0) UpdateSources();
            List<string> langs = new List<string>();
            foreach (LanguageSource s in Sources)
                foreach (string l in s.mLanguages) if (!langs.Contains(l)) langs.Add(l);
            return langs;
        }

        static string SupportedLanguage(string language, bool allowDiscardingRegion)
        {
            List<string> langs = GetAllLanguages(true);
            if (langs.Contains(language)) return language;
            if (allowDiscardingRegion && language != null)
                foreach (string l in langs) if (NoRegion(l) == NoRegion(language)) return l;
            return null;
        }

        static string NoRegion(string language)
        {
            int i = language.IndexOf('(');
            return (i < 0 ? language : language.Substring(0, i)).Trim();
        }

        /// <summary>
        /// Initialize and SkipDisabled are ignored here; in I2 Localization, SkipDisabled leaves
        /// out languages disabled in the source.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            return SupportedLanguage(Language, AllowDiscartingRegion) != null;
        }

        /// <summary>
        /// The RTL arguments are ignored and the text comes back unchanged, while I2 Localization
        /// reorders right-to-left text when FixForRTL is set.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
        {
            if (Sources.Count == 0) UpdateSources();
            string lang = CurrentLanguage;
            foreach (LanguageSource s in Sources)
            {
                string[] cells;
                int i = s.mLanguages.IndexOf(lang);
                if (i >= 0 && Term != null && s.mTerms.TryGetValue(Term, out cells) && i + 1 < cells.Length) return cells[i + 1];
            }
            return null;
        }

        public static void ApplyLocalizationParams(ref string translation, Localize localizeCmp)
        {
            if (translation == null) return;
            translation = Regex.Replace(translation, @"\{\[(.*?)\]\}", m => GetLocalizationParam(m.Groups[1].Value, localizeCmp) ?? m.Value);
        }

        static string GetLocalizationParam(string name, Localize localizeCmp)
        {
            if (localizeCmp != null)
                foreach (MonoBehaviour b in localizeCmp.GetComponents<MonoBehaviour>())
                {
                    string v = b is ILocalizationParamsManager m ? m.GetParameterValue(name) : null;
                    if (v != null) return v;
                }
            foreach (ILocalizationParamsManager m in ParamManagers)
            {
                string v = m.GetParameterValue(name);
                if (v != null) return v;
            }
            return null;
        }

        public static void LocalizeAll(bool Force = false)
        {
            foreach (Localize l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize(Force);
            if (OnLocalizeEvent != null) OnLocalizeEvent();
        }

        public static void EnableChangingCultureInfo(bool bEnable)
        {
            mChangeCultureInfo = bEnable;
            if (bEnable) SetCulture();
        }

        static void SetCulture()
        {
            foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
                if (c.EnglishName == CurrentLanguage) { CultureInfo.CurrentCulture = c; return; }
        }
    }
}
