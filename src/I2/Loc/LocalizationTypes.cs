/*
 * Localization contracts and data: parameter lookup and bundle loading interfaces, a translation
 * request record, and enums for translation flags, spreadsheet update modes, term asset kinds and
 * input or plural variant tags.
 */
namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public interface IResourceManager_Bundles
    {
        /// <summary>
        /// The type parameter is limited to UnityEngine.Object types.
        /// </summary>
        T LoadFromBundle<T>(string path) where T : UnityEngine.Object;
    }

    /// <summary>
    /// Stored as a byte; AutoTranslated_All is 255 with every bit set, so a bitwise test against it
    /// matches Normal (1) and Touch (2).
    /// </summary>
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 1,
        AutoTranslated_Touch = 2,
        AutoTranslated_All = 255
    }

    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }

    public enum eLanguageDataFlags
    {
        DISABLED = 1
    }

    public enum eSpreadsheetUpdateMode
    {
        None,
        Replace,
        Merge,
        AddNewTerms
    }

    public enum eTermType
    {
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Material,
        UIAtlas,
        UIFont,
        Object
    }

    public enum eTransTag_Input
    {
        Any,
        PC,
        Touch
    }

    public enum eTransTag_Plural
    {
        Any,
        Zero,
        One,
        Many
    }
}
