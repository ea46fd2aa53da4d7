// Tests of the localisation scene components (issue 14): language buttons and dropdowns, localised texts and parameters.
using System;
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalisationTests : GameTest
{
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    // A scene's global parameters: the game would subclass RegisterGlobalParameters like this.
    class LevelParams : RegisterGlobalParameters
    {
        public string level;
        public override string GetParameterValue(string name) { return name == "LEVEL" ? level : null; }
    }

    public LocalisationTests()
    {
        LocalizationManager.CurrentLanguage = "English";
    }

    // I2's state is static and outlives Engine.Reset: put the language and culture back.
    public override void Dispose()
    {
        LocalizationManager.EnableChangingCultureInfo(false);
        LocalizationManager.CurrentLanguage = "English";
        CultureInfo.CurrentCulture = culture;
        base.Dispose();
    }

    // A scene object: built inactive with its inspector fields set, then shown and started, as a loaded scene does.
    static GameObject Obj(string name, Action<GameObject> build)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        build(go);
        go.SetActive(true);
        Engine.Frame();
        return go;
    }

    static Text LocalizedText(string term, Action<GameObject> more = null)
    {
        return Obj(term, go => { go.AddComponent<Text>().text = "-"; go.AddComponent<Localize>().mTerm = term; if (more != null) more(go); }).GetComponent<Text>();
    }

    static GameObject LanguageButton(string language)
    {
        return Obj("SetLanguage " + language, go => go.AddComponent<SetLanguage>()._Language = language);
    }

    static Dropdown NewDropdown(Action<GameObject> build)
    {
        Text caption = new GameObject("Label").AddComponent<Text>();
        return Obj("Dropdown", go => { go.AddComponent<Dropdown>().captionText = caption; build(go); }).GetComponent<Dropdown>();
    }

    static string[] Options(Dropdown d)
    {
        return d.options.Select(o => o.text).ToArray();
    }

    [Fact]
    public void SetLanguage_button_switches_an_existing_language_and_every_text_follows()
    {
        Text play = LocalizedText("Play");
        UILabel quit = Obj("Quit", go => { go.AddComponent<UILabel>(); go.AddComponent<Localize>().mTerm = "Quit"; }).GetComponent<UILabel>();
        Assert.Equal("Play", play.text);
        Assert.Equal("Quit", quit.text);

        Game.Click(LanguageButton("Klingon"));
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Assert.Equal("Play", play.text);

        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
        Assert.Equal("Jugar", play.text);
        Assert.Equal("Salir", quit.text);
        Assert.Equal("Spanish", PlayerPrefs.GetString("I2 Language"));
        NoErrors();
    }

    [Fact]
    public void SetLanguageDropdown_lists_the_languages_and_a_selection_switches_the_language()
    {
        Text play = LocalizedText("Play");
        Dropdown d = NewDropdown(go => go.AddComponent<SetLanguageDropdown>());
        Assert.Equal(new[] { "English", "Spanish" }, Options(d));
        Assert.Equal("English", d.captionText.text);

        d.value = 1;
        Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
        Assert.Equal("Jugar", play.text);
        NoErrors();
    }

    [Fact]
    public void LocalizeDropdown_shows_its_terms_translated_and_follows_a_switch()
    {
        Dropdown d = NewDropdown(go => go.AddComponent<LocalizeDropdown>()._Terms.AddRange(new[] { "Play", "Settings", "Quit" }));
        Assert.Equal(new[] { "Play", "Settings", "Quit" }, Options(d));
        d.value = 2;

        Game.Click(LanguageButton("Spanish"));
        Assert.Equal(new[] { "Jugar", "Ajustes", "Salir" }, Options(d));
        Assert.Equal("Salir", d.captionText.text);
        NoErrors();
    }

    [Fact]
    public void ScriptLocalization_and_LocalizedString_give_the_current_language()
    {
        LocalizedString lose = "Lose";
        Assert.Equal("You Win!", ScriptLocalization.Get("Win"));
        Assert.Equal("Try Again", (string)lose);

        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("¡Has ganado!", ScriptLocalization.Get("Win"));
        Assert.Equal("Inténtalo de nuevo", (string)lose);
        Assert.Null(ScriptLocalization.Get("NoSuchTerm"));
        NoErrors();
    }

    [Fact]
    public void A_parameter_comes_from_the_objects_LocalizationParamsManager()
    {
        Text level = LocalizedText("Level", go => go.AddComponent<LocalizationParamsManager>()._Params.Add(new LocalizationParamsManager.ParamValue { Name = "LEVEL", Value = "3" }));
        Assert.Equal("Level 3", level.text);

        level.GetComponent<LocalizationParamsManager>().SetParameterValue("LEVEL", "4");
        Assert.Equal("Level 4", level.text);
        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("Nivel 4", level.text);
        NoErrors();
    }

    [Fact]
    public void A_parameter_comes_from_a_registered_global_manager_until_it_is_disabled()
    {
        Text level = LocalizedText("Level");
        Assert.Equal("Level {[LEVEL]}", level.text);

        Obj("Globals", go => go.AddComponent<LevelParams>().level = "7");
        Assert.Equal("Level 7", level.text);
        LocalizedString s = "Level";
        Assert.Equal("Level 7", (string)s);
        Game.Find("Globals").SetActive(false);
        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("Nivel {[LEVEL]}", level.text);
        NoErrors();
    }

    [Fact]
    public void A_hidden_LocalizeDropdown_catches_up_when_shown()
    {
        Dropdown d = NewDropdown(go => go.AddComponent<LocalizeDropdown>()._Terms.Add("Play"));
        d.gameObject.SetActive(false);

        Game.Click(LanguageButton("Spanish"));
        d.gameObject.SetActive(true);
        Assert.Equal(new[] { "Jugar" }, Options(d));
        NoErrors();
    }

    [Fact]
    public void AutoChangeCultureInfo_makes_the_culture_follow_the_language()
    {
        Obj("Culture", go => go.AddComponent<AutoChangeCultureInfo>());
        Assert.Equal("en", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("es", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        NoErrors();
    }
}
