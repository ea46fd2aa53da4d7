// Tests of the services' jobs: banner and interstitial ads, house ads, Facebook, Google Play, analytics.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Analytics;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    readonly GameServer server;
    /// <summary>
    /// A fresh temporary directory per instance; xUnit builds one instance for each test, so each
    /// test gets its own copy of the ads, which Dispose deletes.
    /// </summary>
    readonly string ads = Directory.CreateTempSubdirectory().FullName;
    static GooglePlayManager GP => GooglePlayManager.Instance;
    /// <summary>
    /// Indexes the achievement id array directly; the tests use indexes 1 to 24.
    /// </summary>
    static string Ach(int i) => PushUserData.googleAchievementId[i];
    /// <summary>
    /// The four status labels of the house-ads demo scene; AdsExample waits until every one of them
    /// has settled.
    /// </summary>
    static readonly string[] States = { "ListState", "FullState", "BannerState", "NativeState" };

    public ServicesTests()
    {
        // The SDK stand-ins keep their state in statics: fresh, as in a new process.
        GoogleMobileAd.fill = true;
        GoogleMobileAd.IsInited = GoogleMobileAd.IsInterstitialReady = false;
        GoogleMobileAd.banners.Clear();
        GoogleMobileAd.interstitialsShown = 0;
        // The flag is private, so it is reset through reflection; otherwise a value left by an
        // earlier test would carry into this one.
        typeof(GoogleMobileAd).GetField("showInterstitialOnLoad", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        FB.IsInitialized = FB.IsLoggedIn = false;
        FB.LoginUserId = FB.LoginError = FB.SharePostId = null;
        FB.shares.Clear(); FB.invites.Clear(); AndroidSocialGate.shares.Clear(); WWW.cache.Clear(); WWW.fetched.Clear();
        GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
        GooglePlayConnection.SignInPlayerId = null;
        GP.Achievements.Clear(); GP.players.Clear(); GP.serviceFriends.Clear(); GP.serviceAchievements.Clear(); GP.scores.Clear();
        GP.leaderBoardsUIShown = GP.achievementsUIShown = 0;
        // The server reads from a private copy of the default ads folder, so a test can replace or
        // hold the version file without touching the shared folder.
        foreach (string f in Directory.GetFiles(GameServer.DefaultAdsFolder)) File.Copy(f, Path.Combine(ads, Path.GetFileName(f)));
        // The server's ads match the app's copy (version 0) unless a test says otherwise.
        File.WriteAllText(Version, "text version 0\n");
        // Started only after the version file is written, so the server's first version answer is
        // already 0.
        server = Serve(ads);
    }

    public override void Dispose()
    {
        // A test that held the version pipe and never released it leaves the server blocked on its
        // read; writing to the pipe here lets that request finish, so the wait on the next line
        // does not run into its timeout.
        if (held) Release("text version 1");
        // Pending requests are drained before the server stops and before the folder it reads from
        // is deleted.
        Wait(() => CI.HttpClient.HttpClient.Pending == 0);
        server.Stop();
        Directory.Delete(ads, true);
        base.Dispose();
    }

    /// <summary>
    /// Wait reports a timeout as false; this turns that false into a failed test with a message.
    /// </summary>
    static void Until(Func<bool> done) => Assert.True(Wait(done), "timed out");

    // The cloud save's answers are in (their callbacks run on frames) and no script threw.
    static void Done()
    {
        Until(() => CI.HttpClient.HttpClient.Pending == 0);
        NoErrors();
    }

    static string Label(string name) => Find<UILabel>(name).text;

    /// <summary>
    /// Returns the name of the one active child of the ad object, ignoring its close button; Single
    /// throws when none or more than one such child is active.
    /// </summary>
    static string Showing(string ad) => Game.Find(ad).transform.Cast<Transform>().Single(c => c.gameObject.activeSelf && c.name != "CloseButton").name;

    // A slow network: the server answers the ads version check only on Release (its version file is a pipe).
    bool held;
    string Version => Path.Combine(ads, "version.assetbundle");

    /// <summary>
    /// mkfifo turns the version file into a named pipe: a read of a FIFO blocks until a writer
    /// opens it, so the server cannot answer the version check yet. This needs mkfifo on the host.
    /// </summary>
    void Hold()
    {
        File.Delete(Version);
        Process.Start("mkfifo", Version).WaitForExit();
        held = true;
    }

    bool Release(string version)
    {
        held = false;
        // Opening a FIFO for writing blocks until a reader has it open, so the write runs on a
        // task and Release returns whether it finished within 5000 ms. held is cleared first so
        // Dispose does not write a second time.
        return Task.Run(() => { using (FileStream s = new FileStream(Version, FileMode.Open, FileAccess.Write)) s.Write(Encoding.UTF8.GetBytes(version)); }).Wait(5000);
    }

    // The house-ads demo scene once its four ads have loaded.
    void AdsExample()
    {
        Load("AdsExample");
        // A label counts as settled once it reads "Load Success" or starts with "ERROR", so a
        // failed ad does not stall the wait.
        Until(() => States.All(n => Label(n) == "Load Success" || Label(n).StartsWith("ERROR")));
    }

    void Menu()
    {
        Load("MainStartScene");
        Game.Do("click StartButton");
    }

    static void StartLevel(int level)
    {
        Game.Do("click " + level);
        Game.Do("click PlayButton");
        Game.Do("wait 3");
        Game.Do("click YesButton");
    }

    [Fact]
    public void BannerOnTheMapHiddenForTheLevelAndAnInterstitialOnPauseOfAnEvenLevel()
    {
        // Saved progress is set before the start scene loads; the start scene itself shows one
        // interstitial, which is why the count is 1 before any level.
        PlayerPrefs.SetInt(G.level_name, 1);
        Load("MainStartScene");
        GoogleMobileAdBanner banner = GoogleMobileAd.banners.Single();
        Assert.False(banner.IsOnScreen);
        Assert.Equal(1, GoogleMobileAd.interstitialsShown);
        Game.Do("click StartButton");
        Assert.True(banner.IsOnScreen);
        Game.Do("click 2");
        Assert.True(banner.IsOnScreen);
        // Level 2 is even, so its pause below shows the second interstitial and hides the banner.
        StartLevel(2);
        Assert.False(banner.IsOnScreen);
        Game.Do("click PauseButton");
        Assert.Equal(2, GoogleMobileAd.interstitialsShown);
        Assert.True(Commondata.isAdsShowed);
        Assert.False(banner.IsOnScreen);
        Done();
    }

    [Fact]
    public void ABannerThatLoadsOnceTheMapIsUpStaysOnScreen()
    {
        // With fill off, the banner is delivered only when the test calls its private Loaded
        // method after the map is up.
        GoogleMobileAd.fill = false;
        Menu();
        GoogleMobileAdBanner banner = GoogleMobileAd.banners.Single();
        // The ad network answers late, once the player is on the map.
        typeof(GoogleMobileAdBanner).GetMethod("Loaded", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(banner, null);
        Assert.True(banner.IsOnScreen);
        Done();
    }

    [Fact]
    public void OddLevelsPauseWithTheBannerAndWithoutAReadyInterstitialPauseLoadsOne()
    {
        PlayerPrefs.SetInt(G.level_name, 2);
        Menu();
        GoogleMobileAdBanner banner = GoogleMobileAd.banners.Single();
        // Level 3 is odd: its pause brings the banner back instead of an interstitial, and
        // resuming hides it again, so the count stays at the start scene's 1.
        StartLevel(3);
        Game.Do("click PauseButton");
        Assert.True(banner.IsOnScreen);
        Game.Do("click ResumeButton");
        Assert.False(banner.IsOnScreen);
        Assert.Equal(1, GoogleMobileAd.interstitialsShown);

        Game.Do("click PauseButton");
        Game.Do("click QuitButton");
        Game.Do("click ExitButton");
        StartLevel(2);
        // With no interstitial ready, the first pause loads one: the count rises to 2 while
        // isAdsShowed stays false; the next pause shows it (3, flag set) and a third pause adds
        // none (still 3).
        GoogleMobileAd.IsInterstitialReady = false;
        Game.Do("click PauseButton");
        Assert.Equal(2, GoogleMobileAd.interstitialsShown);
        Assert.False(Commondata.isAdsShowed);
        Game.Do("click ResumeButton");
        Game.Do("click PauseButton");
        Assert.Equal(3, GoogleMobileAd.interstitialsShown);
        Assert.True(Commondata.isAdsShowed);
        Game.Do("click ResumeButton");
        Game.Do("click PauseButton");
        Assert.Equal(3, GoogleMobileAd.interstitialsShown);
        Done();
    }

    [Fact]
    public void HouseAdsLoadFromTheAppsCopyCheckTheServerAndShowAndHide()
    {
        // The version check is held before the demo loads, so every ad has to come from the app's
        // packaged copy, as the jar:file fetch below shows.
        Hold();
        AdsExample();
        Assert.Equal("Ads Version: 0", Label("Version"));
        Assert.All(States, n => Assert.Equal("Load Success", Label(n)));
        Assert.Contains("jar:file://" + Application.dataPath + "!/assets/list.assetbundle", WWW.fetched);
        // Releasing with version 1 makes the server newer than the app's version 0, which is then
        // stored as ServerAdsVersion 1.
        Assert.True(Release("text version 1"));
        Until(() => Label("ServerUpdate") != "");
        Assert.Equal("server ads Update", Label("ServerUpdate"));
        Assert.Contains(G.ads_server_url + "version.assetbundle", WWW.fetched);
        Assert.Equal(1, PlayerPrefs.GetInt("ServerAdsVersion"));
        // The demo opened again once the server has newer ads: each ad loads once more, and says so.
        File.Delete(Version);
        File.WriteAllText(Version, "text version 1");
        Game.Do("click LoadOtherScene1");
        Until(() => States.All(n => Label(n) == "Load Success"));
        Assert.Equal(2, InternalAdManager.Instance.transform.Cast<Transform>().Count(t => t.name.StartsWith("full")));

        Game.Do("click ShowFullAds");
        Assert.NotNull(Game.Find("full"));
        // The EventSystem is gone while the full-screen ad is up and comes back once it closes.
        Assert.Null(Game.Find("EventSystem"));
        Game.Do("click full/CloseButton");
        Assert.Null(Game.Find("full"));
        Assert.NotNull(Game.Find("EventSystem"));
        Game.Do("click ShowBannerAds");
        // The demo's own banner sits at y 400, while the older loader's banner below sits at -340.
        Assert.Equal(400, Game.Find(Showing("banner")).transform.localPosition.y);
        Game.Do("click CloseBannerAds");
        Assert.Null(Game.Find("banner"));
        Game.Do("click ShowNativeAds");
        Assert.NotNull(Game.Find("native"));
        Game.Do("click ShowListAds");
        ListItem[] apps = Game.Find("list").GetComponentsInChildren<ListItem>();
        Assert.Equal(new[] { "Bubble Pets", "Candy Match" }, apps.Select(i => i.appLabel.text));
        // The icon sprite's name joins its kind, the app label and the package with commas; that
        // package is the one in the store link opened by Install.
        Assert.Equal("icon,Candy Match,com.example.game2", apps[1].icon.sprite2D.name);
        Game.Do("click Candy Match/Install");
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game2", Application.openedURLs.Last());
        // The older loader takes its banner from the server.
        Game.Do("click ShowBannerLowerAdsFromWeb");
        Until(() => Game.Find("banner") != null);
        Assert.Contains(G.ads_server_url + "banner.assetbundle", WWW.fetched);
        Assert.Equal(-340, Game.Find(Showing("banner")).transform.localPosition.y);
        Done();
    }

    [Fact]
    public void AHouseAdThatFailsToLoadTellsItsOwnListenersAndTheUpdateTimeIsKeptInSeconds()
    {
        string apk = WWW.apkAssetsFolder;
        WWW.apkAssetsFolder = Directory.CreateTempSubdirectory().FullName;
        // Every packaged asset except full.assetbundle is copied into a fresh folder, so only the
        // full-screen ad fails to load; the finally restores the real folder even if the wait
        // times out.
        foreach (string f in Directory.GetFiles(apk)) if (!f.EndsWith("full.assetbundle")) File.Copy(f, Path.Combine(WWW.apkAssetsFolder, Path.GetFileName(f)));
        try { AdsExample(); }
        finally { WWW.apkAssetsFolder = apk; }
        Assert.StartsWith("ERROR:", Label("FullState"));
        Assert.Equal("Load Success", Label("ListState"));
        Until(() => Label("ServerUpdate") != "");
        // The server still holds version 0, the same as the app's copy, so no update is reported.
        Assert.Equal("server ads not Update", Label("ServerUpdate"));
        // Kept in seconds: 3 * 24 * 3600 = 259200, three days; SetAdsUpdateTime lowers it to
        // 86400, one day.
        Assert.Equal(3 * 24 * 3600, PlayerPrefs.GetInt("TimeOfUpdateAds"));
        Game.Do("click SetAdsUpdateTime");
        Assert.Equal(24 * 3600, PlayerPrefs.GetInt("TimeOfUpdateAds"));
        Done();
    }

    [Fact]
    public void NativeAndFullScreenAdsShowEveryAdInTurn()
    {
        AdsExample();
        foreach (string ad in new[] { "native", "full" })
        {
            string seen = "";
            for (int i = 0; i < 4; i++)
            {
                Game.Do(ad == "native" ? "click ShowNativeAds" : "click ShowFullAds");
                // Records the digit at the end of the shown child's name.
                seen += Showing(ad).Last();
                Game.Do("click " + ad + "/CloseButton");
            }
            // Assert.Contains(sub, s) checks that seen is a substring of "012012", so any four
            // opens that cycle the three ads in order, such as "0120", "1201" or "2012", pass.
            Assert.Contains(seen, "012012");
        }
        Done();
    }

    [Fact]
    public void TheOlderLoaderFillsItsListAdAndTheListItemsGetIconsAndOpenTheStore()
    {
        AdsExample();
        RunScript.Instance.LoadListAssetPrefab();
        Until(() => RunScript.Instance.IsListAdsLoaded());
        Assert.False(RunScript.Instance.IsFullAdsLoaded());
        RunScript.Instance.LoadAssetImage();
        // The prefab's own two rows, then the two the loader adds from the bundle's icons.
        Until(() => MoreApp.main.listview.transform.childCount == 4);
        RunScript.Instance.ShowListAds();
        Engine.Frame();
        // Skip(2) drops the prefab's own two rows, leaving the two the loader added from the
        // bundle.
        ListItem[] items = MoreApp.main.GetComponentsInChildren<ListItem>().Skip(2).ToArray();
        Assert.Equal(new[] { "Bubble Pets", "Candy Match" }, items.Select(i => i.appLabel.text));
        Assert.Equal("icon,Bubble Pets,com.example.game1", items[0].icon.sprite2D.name);
        Game.Click(items[1].installbutton);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.game2", Application.openedURLs.Last());
        Done();
    }

    [Fact]
    public void FacebookLogInThenShareTheStoreLinkInviteAndShareAWin()
    {
        Menu();
        Game.Do("click FacebookButton");
        Assert.True(FB.IsInitialized);
        FB.LoginUserId = "fb7";
        FB.SharePostId = "post1";
        Game.Do("click FacebookLogin");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("fb7", Singleton<UserSaveController>.Instance.UserIDFaceBook);
        Assert.Equal("https://play.google.com/store/apps/details?id=com.laugh.halloween.bubble", FB.shares.Single()[0]);
        Game.Do("click FacebookInvite");
        Assert.Equal("https://fb.me/YOUR_APP_LINK_ID", FB.invites.Single().ToString());
        Game.Do("click FaceBookPanel/CloseButton");
        Assert.False(Shown("FaceBookPanel"));
        PlayLevel1("click 1", "click NextButton");
        Game.Do("click WinPopup/ShareButton");
        // The win share goes through Facebook alone; nothing reaches the Android share gate.
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.halloween.bubble", FB.shares.Last()[0]);
        Assert.Empty(AndroidSocialGate.shares);
        Done();
    }

    [Theory]
    [InlineData(null)]
    [InlineData("network down")]
    public void ACancelledOrFailedFacebookLoginSharesAndInvitesNothing(string error)
    {
        Menu();
        Game.Do("click FacebookButton");
        FB.LoginError = error;
        Game.Do("click FacebookLogin");
        Game.Do("click FacebookInvite");
        Assert.False(FB.IsLoggedIn);
        Assert.Empty(FB.shares);
        Assert.Empty(FB.invites);
        Assert.True(string.IsNullOrEmpty(Singleton<UserSaveController>.Instance.UserIDFaceBook));
        Done();
    }

    [Fact]
    public void GoogleConnectShowsLeaderboardsAndFriendsAndAWonLevelSendsItsScoreAndAchievementSteps()
    {
        // Achievements 1 to 5 need as many steps as their index and the rest need 100, so
        // achievement 1 unlocks after a single step.
        for (int i = 1; i <= 24; i++) GP.serviceAchievements[Ach(i)] = new GPAchievement(Ach(i), "a" + i, i <= 5 ? i : 100);
        GP.players["f1"] = new GooglePlayerTemplate("f1", "Ann") { icon = new Texture2D(2, 2) };
        GP.players["f2"] = new GooglePlayerTemplate("f2", "Bob");
        GP.serviceFriends.AddRange(new[] { "f1", "f2" });
        GooglePlayConnection.SignInPlayerId = "g1";
        Menu();
        Game.Do("click GoogleButton");
        Assert.Equal(1, GP.leaderBoardsUIShown);
        Assert.Equal("g1", Singleton<UserSaveController>.Instance.UserIDGoogle);
        Game.Do("click GoogleButton");
        Assert.Equal(2, GP.leaderBoardsUIShown);
        // Opened twice before the list loads: each friend shows once.
        Game.Click(Game.Find("FriendsButton"));
        Game.Click(Game.Find("GoogleFriendPanel/CloseButton"));
        Game.Do("click FriendsButton");
        Assert.Equal("2", Label("FriendCount"));
        Transform[] rows = Game.Find("Grid").transform.Cast<Transform>().ToArray();
        // Rows are numbered from 1 in the order of the service's friend list.
        Assert.Equal(new[] { "1 Ann", "2 Bob" }, rows.Select(r => r.Find("Number").GetComponent<UILabel>().text + " " + r.Find("name").GetComponent<UILabel>().text));
        Assert.Same(GP.players["f1"].icon, rows[0].Find("Icon").GetComponent<UITexture>().mainTexture);
        Game.Do("click AchievementsButton");
        Assert.Equal(1, GP.achievementsUIShown);
        PlayLevel1("click 1");
        Assert.Equal(1, GP.scores[PushUserData.googleLoaderBoardId[0]]);
        Assert.Equal(GPAchievementState.STATE_UNLOCKED, GP.serviceAchievements[Ach(1)].State);
        Assert.Equal(1, GP.serviceAchievements[Ach(2)].CurrentSteps);
        Assert.Equal(1, GP.serviceAchievements[Ach(6)].CurrentSteps);
        Assert.Equal(Singleton<GameDataManager>.Instance.getShootNumber(), GP.serviceAchievements[Ach(22)].CurrentSteps);
        // Checked as positive so the equality above cannot pass with both at zero.
        Assert.True(GP.serviceAchievements[Ach(22)].CurrentSteps > 0);
        Done();
    }

    [Fact]
    public void ACancelledGoogleSignInSendsNothingAndLevelStepsWaitForTheLoadedAchievements()
    {
        // Every achievement needs 100 steps here, so none of them unlocks during the test.
        for (int i = 1; i <= 24; i++) GP.serviceAchievements[Ach(i)] = new GPAchievement(Ach(i), "a" + i, 100);
        GameDataManager gdm = Singleton<GameDataManager>.Instance;
        Menu();
        Game.Do("click GoogleButton");
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        Assert.Equal(0, GP.leaderBoardsUIShown);
        // A shot made while signed out sends no step.
        gdm.setShootNumber();
        Assert.Equal(0, GP.serviceAchievements[Ach(22)].CurrentSteps);
        GooglePlayConnection.SignInPlayerId = "g1";
        Game.Do("click GoogleButton");
        Assert.Equal(1, GP.leaderBoardsUIShown); // the cancelled tap's handler does not run again
        gdm.setLevelNumber(3);
        gdm.setShootNumber();
        // Level 3 sends no step yet to achievement 1, while the two shots, the one made signed out
        // included, reach achievement 22 as 2 steps.
        Assert.Equal(0, GP.serviceAchievements[Ach(1)].CurrentSteps);
        Assert.Equal(2, GP.serviceAchievements[Ach(22)].CurrentSteps);
        Game.Do("click FriendsButton");
        // Once the friends panel has been opened, level 4 sets achievement 5 to 4 steps.
        gdm.setLevelNumber(4);
        Assert.Equal(4, GP.serviceAchievements[Ach(5)].CurrentSteps);
        Done();
    }

    [Fact]
    public void ThePlusOneButtonShowsAndHides()
    {
        Menu();
        GoogleAddBtn plus = Find<GoogleAddBtn>("GoogleAddBtn");
        // The plus button is a private field, so it is read through reflection.
        AN_PlusButton b = (AN_PlusButton)typeof(GoogleAddBtn).GetField("PlusButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plus);
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", b.url);
        // Placed where its object is on screen, though that sits inside the Google button.
        Vector3 at = Camera.main.WorldToScreenPoint(plus.transform.position);
        // The button's y counts down from the top of the screen, so the assertion flips Unity's
        // bottom-up screen y.
        Assert.Equal(((int)at.x, Screen.height - (int)at.y), (b.x, b.y));
        plus.HideButton();
        Assert.False(b.IsShowed);
        plus.ShowButton();
        Assert.True(b.IsShowed);
        Done();
    }

    [Fact]
    public void LoadingALevelLogsItsFlurryEvent()
    {
        PlayerPrefs.SetInt(G.level_name, 2);
        Menu();
        Game.Do("click 3");
        Game.Do("click PlayButton");
        // Single also checks that choosing the level logs exactly one event.
        Flurry.LoggedEvent e = MonoSingleton<Flurry>.Instance.loggedEvents.Single();
        Assert.Equal("LoadNextLevel", e.name);
        Assert.Equal("3", e.parameters["StartGame"]);
        Done();
    }
}
