// Tests of the localisation: the start screen's language settings, and the I2 components no scene holds.
using System;
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalisationTests : GameTest
{
    /// <summary>
    /// Captured when the test object is built, before any test switches language; a switch to
    /// Spanish changes the culture, as Labels shows with its "es".
    /// </summary>
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    // A scene's global parameters: the game would subclass RegisterGlobalParameters like this.
    class LevelParams : RegisterGlobalParameters
    {
        public string level;
        /// <summary>
        /// Answers only the name LEVEL; for any other name it returns null.
        /// </summary>
        public override string GetParameterValue(string name) { return name == "LEVEL" ? level : null; }
    }

    // The culture outlives a boot: put it back.
    public override void Dispose()
    {
        // Puts the captured culture back so the next test starts in the culture this one found.
        CultureInfo.CurrentCulture = culture;
        base.Dispose();
    }

    // A scene object: built inactive with its inspector fields set, then shown and started, as a loaded scene does.
    static GameObject Obj(string name, Action<GameObject> build)
    {
        GameObject go = new GameObject(name);
        // The object starts inactive so `build` can set inspector fields before the components
        // wake with them.
        go.SetActive(false);
        build(go);
        go.SetActive(true);
        // One frame lets the new components start before the caller reads anything.
        Engine.Frame();
        return go;
    }

    static Text LocalizedText(string term, Action<GameObject> more = null)
    {
        // The text starts as "-", so any other value seen later was written by Localize; `more`
        // runs while the object is still inactive, after Localize is added.
        return Obj(term, go => { go.AddComponent<Text>().text = "-"; go.AddComponent<Localize>().mTerm = term; if (more != null) more(go); }).GetComponent<Text>();
    }

    static GameObject LanguageButton(string language)
    {
        return Obj("SetLanguage " + language, go => go.AddComponent<SetLanguage>()._Language = language);
    }

    static Dropdown NewDropdown(Action<GameObject> build)
    {
        // The caption label is a separate, active object; it is not a child of the dropdown, and
        // the dropdown writes the selected option's text into it.
        Text caption = new GameObject("Label").AddComponent<Text>();
        // `build` runs after captionText is set and before the dropdown is activated.
        return Obj("Dropdown", go => { go.AddComponent<Dropdown>().captionText = caption; build(go); }).GetComponent<Dropdown>();
    }

    static string[] Options(Dropdown d)
    {
        return d.options.Select(o => o.text).ToArray();
    }

    /// <summary>
    /// One string checks three labels and the culture together, e.g. "Jugar Ajustes Nivel 1 es"
    /// after a switch to Spanish.
    /// </summary>
    static string Labels() => string.Join(" ", Text("PlayLabel"), Text("SettingsLabel"), Text("Level"), CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

    [Fact]
    public void A_player_switches_the_language_in_the_settings_and_the_choice_holds_after_a_restart()
    {
        Load("MainStartScene");
        Do("click SettingButton");
        Assert.Equal(new[] { "English", "Spanish" }, Options(Find<Dropdown>("LanguageDropdown")));
        Do("pick LanguageDropdown Spanish");
        Assert.Equal("Jugar Ajustes Nivel 1 es", Labels());
        Do("key Escape");
        // QuitLabel, shown once Escape is pressed, already comes up in Spanish.
        Assert.Equal("Salir", Text("QuitLabel"));
        Do("click English");
        Assert.Equal("Play Settings Level 1 en", Labels());
        Do("click Spanish");
        NoErrors();
        // Boots again with the same prefs, so the labels at the reload can only be Spanish if the
        // choice was kept in them.
        Game.Boot(prefs);
        Load("MainStartScene");
        Assert.Equal("Jugar Ajustes Nivel 1 es", Labels());
        NoErrors();
    }

    [Fact]
    public void LocalizeDropdown_shows_its_terms_translated_and_follows_a_switch()
    {
        Dropdown d = NewDropdown(go => go.AddComponent<LocalizeDropdown>()._Terms.AddRange(new[] { "Play", "Settings", "Quit" }));
        Assert.Equal(new[] { "Play", "Settings", "Quit" }, Options(d));
        // Selects "Quit", so after the switch the caption must show the translated selected
        // option, "Salir".
        d.value = 2;

        Game.Click(LanguageButton("Spanish"));
        Assert.Equal(new[] { "Jugar", "Ajustes", "Salir" }, Options(d));
        Assert.Equal("Salir", d.captionText.text);
        NoErrors();
    }

    [Fact]
    public void ScriptLocalization_and_LocalizedString_give_the_current_language()
    {
        // Built from the term by implicit conversion; each cast to string reads the current
        // language, so the same object gives English and then Spanish.
        LocalizedString lose = "Lose";
        Assert.Equal("You Win!", ScriptLocalization.Get("Win"));
        Assert.Equal("Try Again", (string)lose);

        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("¡Has ganado!", ScriptLocalization.Get("Win"));
        Assert.Equal("Inténtalo de nuevo", (string)lose);
        // An unknown term gives null, not the term itself.
        Assert.Null(ScriptLocalization.Get("NoSuchTerm"));
        NoErrors();
    }

    [Fact]
    public void Setting_the_objects_parameter_shows_it()
    {
        Load("MainStartScene");
        // The parameter is set on the "Level" object itself, and its text changes without another
        // frame.
        Find<LocalizationParamsManager>("Level").SetParameterValue("LEVEL", "4");
        Assert.Equal("Level 4", Text("Level"));
        NoErrors();
    }

    [Fact]
    public void A_parameter_comes_from_a_registered_global_manager_until_it_is_disabled()
    {
        Text level = LocalizedText("Level");
        // With no parameter source, the placeholder stays in the text as written.
        Assert.Equal("Level {[LEVEL]}", level.text);

        // Activating the manager is enough: the already shown text reads "Level 7" once Obj's
        // frame has run.
        Obj("Globals", go => go.AddComponent<LevelParams>().level = "7");
        Assert.Equal("Level 7", level.text);
        LocalizedString s = "Level";
        Assert.Equal("Level 7", (string)s);
        // Disabling the manager and then switching language makes the text localise again with no
        // source, so the placeholder comes back, now in Spanish.
        Game.Find("Globals").SetActive(false);
        Game.Click(LanguageButton("Spanish"));
        Assert.Equal("Nivel {[LEVEL]}", level.text);
        NoErrors();
    }

    [Fact]
    public void A_hidden_LocalizeDropdown_catches_up_when_shown()
    {
        Dropdown d = NewDropdown(go => go.AddComponent<LocalizeDropdown>()._Terms.Add("Play"));
        // Hidden before the switch, so the dropdown is inactive while the language changes.
        d.gameObject.SetActive(false);

        Game.Click(LanguageButton("Spanish"));
        // No frame passes before the check, so the options are brought up to date as the dropdown
        // is shown.
        d.gameObject.SetActive(true);
        Assert.Equal(new[] { "Jugar" }, Options(d));
        NoErrors();
    }
}
