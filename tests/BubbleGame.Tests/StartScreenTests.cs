// Tests of the start screen's jobs: start, music and sound settings, reminders, share, more games, exit.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests : GameTest
{
    public StartScreenTests()
    {
        Fresh();
    }

    // The platform stand-ins keep their state in statics, across engine resets.
    static void Fresh()
    {
        // Scheduled reminders, shares and banners from an earlier test would otherwise count
        // toward this one's assertions.
        AndroidNotificationManager.Instance.scheduled.Clear();
        UM_ShareUtility.shares.Clear();
        GoogleMobileAd.IsInited = false;
        GoogleMobileAd.banners.Clear();
    }

    // A new start of the program on the same saved prefs.
    void Restart()
    {
        // Script errors from the first run are checked before Boot resets the engine and they are
        // lost.
        NoErrors();
        // Booting on the same prefs keeps the saved music, sound and notification settings.
        Game.Boot(prefs);
        // Cleared after Boot because the statics survive the reset; the first run's reminders
        // would otherwise still look scheduled.
        Fresh();
        Load("MainStartScene");
    }

    /// <summary>
    /// The music is the single looping source; Single fails if there is none or more than one.
    /// </summary>
    static AudioSource Music() => Singleton<AudioManager>.Instance.GetComponents<AudioSource>().Single(s => s.loop);
    /// <summary>
    /// Counts every one-shot play over all sources, so one sound effect raises it by 1.
    /// </summary>
    static int Heard() => Singleton<AudioManager>.Instance.GetComponents<AudioSource>().Sum(s => s.oneShots.Count);
    static string Sprite(string button) => Find<Image>(button + "/Button").sprite.name;

    [Fact]
    public void StartReadsPrefsPlaysMenuMusicInitsAdsAndStartLoadsMenu()
    {
        // Only the sound is saved as off; music has no saved value and reads as on.
        PlayerPrefs.SetInt("Paopao_Sound", 0);
        Load("MainStartScene");
        Assert.Equal(1, Commondata.game_music);
        Assert.Equal(0, Commondata.game_sound);
        Assert.True(Music().isPlaying);
        Assert.Equal("uibgclip", Music().clip.name);
        Assert.True(GoogleMobileAd.IsInited);
        Assert.Single(GoogleMobileAd.banners);
        Assert.Null(Game.Do("click StartButton"));
        Assert.Equal("MainMenuScene", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void MusicButtonPausesAndResumesAndTheNextStartReadsIt()
    {
        Load("MainStartScene");
        Game.Do("click MusicButton/Button");
        Assert.Equal(0, Commondata.game_music);
        Assert.False(Music().isPlaying);
        Assert.Equal("MusicButton_off", Sprite("MusicButton"));
        // The default of 1 makes a 0 show the value was written.
        Assert.Equal(0, PlayerPrefs.GetInt("Paopao_music", 1));
        Restart();
        Assert.Equal(0, Commondata.game_music);
        Assert.False(Music().isPlaying);
        Assert.Equal("MusicButton_off", Sprite("MusicButton"));
        Game.Do("click MusicButton/Button");
        Assert.True(Music().isPlaying);
        Assert.Equal("uibgclip", Music().clip.name);
        Assert.Equal("MusicButton_on", Sprite("MusicButton"));
        // The default of 0 makes a 1 show the value was written.
        Assert.Equal(1, PlayerPrefs.GetInt("Paopao_music", 0));
        NoErrors();
    }

    [Fact]
    public void MusicSliderStopsAndRestartsMusic()
    {
        Load("MainStartScene");
        Game.Do("click SettingButton");
        Slider s = Find<Slider>("MusicSlider");
        Assert.Equal(1f, s.value);
        Game.Do("click MusicSlider");
        Assert.Equal(0, Commondata.game_music);
        Assert.False(Music().isPlaying);
        Assert.Equal("MusicButton_off", Sprite("MusicButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("Paopao_music", 1));
        Game.Do("click MusicSlider");
        Assert.Equal(1, Commondata.game_music);
        Assert.True(Music().isPlaying);
        Assert.Equal("uibgclip", Music().clip.name);
        Assert.Equal("MusicButton_on", Sprite("MusicButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("Paopao_music", 0));
        NoErrors();
    }

    [Fact]
    public void SoundButtonAndSliderSwitchSoundHeardOnlyWhileOn()
    {
        Load("MainStartScene");
        int n = Heard();
        Game.Do("click SettingButton");
        // Opening the settings plays one sound while sound is on.
        Assert.Equal(n + 1, Heard());
        Game.Do("click SoundButton/Button");
        Assert.Equal(0, Commondata.game_sound);
        Assert.Equal("SoundButton_off", Sprite("SoundButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("Paopao_Sound", 1));
        n = Heard();
        Game.Do("click ShareButton");
        // With sound off, the share click plays nothing.
        Assert.Equal(n, Heard());
        Restart();
        Assert.Equal(0, Commondata.game_sound);
        Assert.Equal("SoundButton_off", Sprite("SoundButton"));
        Game.Do("click SettingButton");
        // After the restart the slider reads the saved sound-off setting as 0.
        Assert.Equal(0f, Find<Slider>("SoundSlider").value);
        Game.Do("click SoundSlider");
        Assert.Equal(1, Commondata.game_sound);
        Assert.Equal("SoundButton_on", Sprite("SoundButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("Paopao_Sound", 0));
        n = Heard();
        Game.Do("click ShareButton");
        Assert.Equal(n + 1, Heard());
        NoErrors();
    }

    // Opening the settings panel changes neither the buttons' sprites nor the settings.
    [Fact]
    public void OpeningSettingsKeepsTheButtonSpritesAndTheSettings()
    {
        Load("MainStartScene");
        Do("click SettingButton");
        Do("click CloseButton");
        Do("click MusicButton/Button");
        Do("click SoundButton/Button");
        Do("click SettingButton");
        Assert.Equal(new[] { "MusicButton_off", "SoundButton_off" }, new[] { Sprite("MusicButton"), Sprite("SoundButton") });
        Do("click CloseButton");
        Do("click SoundButton/Button");
        Assert.Equal(1, Commondata.game_sound);
        NoErrors();
    }

    [Fact]
    public void NotificationToggleShowsAndSavesTheSettingAndSchedulesTheReminders()
    {
        Load("MainStartScene");
        // delaySeconds / 86400 turns each delay into days: reminders at 1, 2, 3, 10 and 14 days;
        // index 2 is the third-day one.
        Assert.Equal(new[] { 1, 2, 3, 10, 14 }, AndroidNotificationManager.Instance.scheduled.Select(r => r.delaySeconds / 86400));
        Assert.Equal("Reaper is missing you", AndroidNotificationManager.Instance.scheduled[2].title);
        Game.Do("click SettingButton");
        Assert.True(Find<Toggle>("NotificationToggle").isOn);
        Game.Do("click NotificationToggle");
        // Switching reminders off stores 1, and the next start schedules none.
        Assert.Equal(1, PlayerPrefs.GetInt("NativeNotification"));
        Restart();
        Assert.Empty(AndroidNotificationManager.Instance.scheduled);
        Game.Do("click SettingButton");
        Assert.False(Find<Toggle>("NotificationToggle").isOn);
        Game.Do("click NotificationToggle");
        // The default of 1 makes a 0 show that switching back on was saved.
        Assert.Equal(0, PlayerPrefs.GetInt("NativeNotification", 1));
        Restart();
        Assert.Equal(5, AndroidNotificationManager.Instance.scheduled.Count);
        NoErrors();
    }

    // Switched off, the reminders already scheduled are cancelled when the start screen starts.
    [Fact]
    public void RemindersSwitchedOffAreCancelled()
    {
        Load("MainStartScene");
        Do("click SettingButton");
        Do("click NotificationToggle");
        Load("MainStartScene");
        Assert.Empty(AndroidNotificationManager.Instance.scheduled);
        NoErrors();
    }

    [Fact]
    public void ShareSendsTheNextStageNumber()
    {
        PlayerPrefs.SetInt(G.level_name, 6);
        Load("MainStartScene");
        Game.Do("click ShareButton");
        string[] share = UM_ShareUtility.shares.Single();
        Assert.Equal("Share to Friends", share[0]);
        // Saved progress 6 is shared as stage 7.
        Assert.Contains(Commondata.googleShareUrl + ", I was on 7 Stage.", share[1]);
        NoErrors();
    }

    [Fact]
    public void MoreGamesOpensTheDeveloperPageAndAGameByIndex()
    {
        Load("MainStartScene");
        Game.Do("click MoreButton");
        Assert.Equal("https://play.google.com/store/apps/developer?id=Example%20Studio", Application.openedURLs.Last());
        Find<StartGameScripte>("StartGame").MoreOpenGameUrl("2");
        // Index "2" opens the page of com.example.game3.
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game3", Application.openedURLs.Last());
        NoErrors();
    }

    [Fact]
    public void EscapeOpensExitPanelCancelClosesItExitQuits()
    {
        Load("MainStartScene");
        GameObject panel = Find<StartGameScripte>("StartGame").panel_exit;
        Game.Do("key Escape");
        Assert.True(panel.activeSelf);
        Game.Do("click ExitNo");
        Assert.False(panel.activeSelf);
        // Cancelling closes the panel without quitting; only ExitYes quits.
        Assert.False(Application.quitCalled);
        Game.Do("key Escape");
        Game.Do("click ExitYes");
        Assert.True(Application.quitCalled);
        NoErrors();
    }

    // Music off stays silent when other screens start their music or unpause it, and the slider shows it off.
    [Fact]
    public void MusicOffStaysSilentAcrossScreensAndUnpause()
    {
        PlayerPrefs.SetInt("Paopao_music", 0);
        Load("MainStartScene");
        Assert.False(Music().isPlaying);
        Game.Do("click SettingButton");
        Assert.Equal(0f, Find<Slider>("MusicSlider").value);
        Game.Do("click StartButton");
        Assert.False(Music().isPlaying);
        // Called directly, as another screen would on unpausing.
        Singleton<AudioManager>.Instance.UnpauseMusic();
        Assert.False(Music().isPlaying);
        NoErrors();
    }

    // Music stopped by the slider comes back when the button turns it on.
    [Fact]
    public void MusicOffBySliderOnByButtonPlaysAgain()
    {
        Load("MainStartScene");
        Game.Do("click SettingButton");
        Game.Do("click MusicSlider");
        Game.Do("click MusicButton/Button");
        Assert.Equal(1, Commondata.game_music);
        Assert.True(Music().isPlaying);
        NoErrors();
    }

    // Each start cancels the reminders before scheduling, so coming back to the start screen does not stack them.
    [Fact]
    public void RemindersAreNotStackedOnReturn()
    {
        Load("MainStartScene");
        Game.Do("click StartButton");
        Load("MainStartScene");
        // Five, not ten, after two starts of the start screen.
        Assert.Equal(5, AndroidNotificationManager.Instance.scheduled.Count);
        NoErrors();
    }
}
