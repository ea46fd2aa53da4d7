// Tests of the map and meta game (MainMenuScene): level buttons, play popup, lives, top bar, quests, rate-us, the post-win map, cloud save.
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Facebook.Unity;
using Ricimi;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests set prefs or GameDataManager values first and then load the map, so the map reads
/// them as it loads.
/// </summary>
public class MapTests : GameTest
{
    /// <summary>
    /// Only the cloud tests start a server; Dispose stops it only when one was started.
    /// </summary>
    GameServer server;
    /// <summary>
    /// The game's save address. Tests post to it and read from it directly, to plant a record or
    /// check one.
    /// </summary>
    static string url => G.save_server_url;

    static GameDataManager GDM { get { return Singleton<GameDataManager>.Instance; } }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// activeSelf is the object's own flag, whatever its parents are.
    /// </summary>
    static bool[] Active(GameObject[] gos) { return gos.Select(g => g.activeSelf).ToArray(); }

    public override void Dispose()
    {
        if (server != null) server.Stop();
        // The fakes for Google Play, Facebook and ads are static. They are reset here so that a
        // login, a filled ad or a score does not carry into the next test.
        GooglePlayConnection.State = GPConnectionState.STATE_DISCONNECTED;
        GooglePlayConnection.SignInPlayerId = FB.LoginUserId = null;
        FB.IsLoggedIn = GoogleMobileAd.fill = false;
        GooglePlayManager.Instance.scores.Clear();
        base.Dispose();
    }

    static void Lives(int n, double minutesAgo)
    {
        PlayerPrefs.SetInt(G.count_heart_number, n);
        // Stored as DateTime ticks of the moment `minutesAgo` minutes back. Lives(2, 25) gives 2
        // lives plus 2 regained at 10 minutes each: 4 lives, with 5 minutes left on the next.
        PlayerPrefs.SetString(G.heart_time, (DateTime.Now.Ticks - TimeSpan.FromMinutes(minutesAgo).Ticks).ToString());
    }

    // The map, then back on it after a win of `level` with `stars` (the flags the win sets).
    void Won(int level, int stars)
    {
        Load("MainMenuScene");
        Commondata.level_number = level;
        Commondata.current_game_star = stars;
        Commondata.dogcan_move = Commondata.isNext = true;
        // The win flags are set between two loads, so the second load finds them and runs the
        // map's return-from-a-win path; one second lets the avatar move.
        Load("MainMenuScene");
        Engine.Step(1);
    }

    [Fact]
    public void LevelButtonsShowStarsLocksAndTheCurrentLevelAndOpenPlayOrLives()
    {
        GDM.setLevelStar(1, 3);
        GDM.setLevelStar(2, 1);
        for (int l = 3; l <= 6; l++) GDM.setLevelStar(l, 2);
        Load("MainMenuScene");
        butttonAnimation b1 = Find<butttonAnimation>("1"), b7 = Find<butttonAnimation>("7");
        // Level 1 has three stars, and the first three of its six star objects are active.
        Assert.Equal(new[] { true, true, true, false, false, false }, Active(b1.stars));
        Assert.Equal(new[] { true, false, false, false, true, true }, Active(Find<butttonAnimation>("2").stars));
        // Levels 1 to 6 have stars, so level 7 is open and level 8 stays locked.
        Assert.Equal(new[] { false, true }, new[] { b7.Lock.activeSelf, Find<butttonAnimation>("8").Lock.activeSelf });
        Assert.Equal(new[] { "BlueButton", "RedButton" }, new[] { b1.ButtonImage.sprite.name, b7.ButtonImage.sprite.name });
        // The avatar stands on level 7, the first level without stars.
        Assert.True(b7.transform.position == Game.Find("dogBoard").transform.position);
        // The map has scrolled, so level 6 sits at about y 0 (checked to one decimal place).
        Assert.Equal(0f, Game.Find("6").transform.position.y, 1);
        Do("click 8");
        Assert.False(Shown("PlayGamePopup"));
        Do("click 7");
        Assert.Equal("7", Text("Stage"));
        Find<PlayPopup>("PlayGamePopup").Close();
        // No lives and no time passed for a life to return, so the same click now opens the lives
        // popup instead.
        Lives(0, 0);
        Do("click 7");
        Assert.True(Shown("LivesPopup"));
        NoErrors();
    }

    [Fact]
    public void PlayPopupShowsBoostersStarsAndTargetAndPlayStartsThatLevel()
    {
        GDM.setLevelStar(2, 2);
        GDM.setCleanBall(5);
        GDM.setClourBall(1);
        Load("MainMenuScene");
        Do("click 2");
        PlayPopup p = Find<PlayPopup>("PlayGamePopup");
        Assert.Equal(new[] { "2", "5", "1" }, new[] { p.stageNum.text, p.CleanText.text, p.ColorText.text });
        // Two stars: left and middle yellow, right gray.
        Assert.Equal(new[] { Color.yellow, Color.yellow, Color.gray }, new[] { p.leftStarImage.color, p.middleStarImage.color, p.rightStarImage.color });
        Assert.Equal(new[] { false, true, false, false, false }, Active(p.Items));
        Do("click PlayButton");
        Assert.Equal("MainPlayScene", Scene());
        Assert.Equal(new[] { 2, 2 }, new[] { Commondata.level_number, Commondata.current_game_type });
        NoErrors();
    }

    [Fact]
    public void TopBarShowsCoinsLivesAndTimeToFullALifeBackEvery10Minutes()
    {
        GDM.setCoinCountNumber(250);
        Lives(2, 25);
        Load("MainMenuScene");
        Assert.Equal(new[] { "250", "4" }, new[] { Text("Coins"), Text("Lives") });
        // Either value is accepted in case a second ticks between the load and the read.
        Assert.Contains(Text("LifeTimer"), new[] { "05:00", "04:59" });
        // 65 minutes at one life per 10 would give 7; the count stops at 5 and the timer at 00:00.
        // Half a second lets the top bar refresh without a reload.
        Lives(1, 65);
        Engine.Step(0.5f);
        Assert.Equal(new[] { "5", "00:00" }, new[] { Text("Lives"), Text("LifeTimer") });
        NoErrors();
    }

    [Fact]
    public void LivesPopupSellsALifeFor100Coins()
    {
        GDM.setCoinCountNumber(150);
        Lives(3, 0);
        Load("MainMenuScene");
        Do("click LivesButton");
        ShopLives shop = Find<ShopLives>("LivesPopup");
        // Three of five lives, so the last two are gray.
        Assert.Equal(new[] { false, false, false, true, true }, Active(shop.GrayLives));
        Assert.Contains(shop.NextLife.text, new[] { "10:00", "09:59" });
        Do("click BuyButton");
        // The first buy takes 150 down to 50 coins; the second finds fewer than 100 and changes
        // nothing, so only one life is added.
        Do("click BuyButton");
        Assert.Equal(new[] { false, false, false, false, true }, Active(shop.GrayLives));
        Assert.Equal(new[] { "4", "50" }, new[] { Text("Lives"), Text("Coins") });
        NoErrors();
    }

    [Fact]
    public void LivesAreSpentAtFullFromNowAndStayWithin0To5()
    {
        GDM.AddHeartNumber(-1);
        Assert.Equal(4, GDM.getHeartNumber());
        // One life short from full gives 600 s, one life's 10 minutes, counted from now.
        Assert.InRange(GDM.getSurplusTime(), 599, 600);
        GDM.AddHeartNumber(-9);
        Assert.Equal(0, GDM.getHeartNumber());
        // Taking 9 stops at 0 lives; the wait is 5 × 600 = 3000 s.
        Assert.InRange(GDM.getSurplusTime(), 2999, 3000);
        GDM.AddHeartNumber(9);
        // Adding 9 stops at 5, and with no life missing the wait is 0.
        Assert.Equal(new[] { 5, 0 }, new[] { GDM.getHeartNumber(), GDM.getSurplusTime() });
    }

    [Fact]
    public void QuestsShowProgressPayOnceAndTheBadgeCountsAsTheRows()
    {
        PlayerPrefs.SetInt(G.level_name, 9);
        PlayerPrefs.SetInt(G.taskRainbowNumber, 20);
        PlayerPrefs.SetInt(G.taskShootNumber, 120);
        Load("MainMenuScene");
        // One claimable row: the rainbow task, with 20 done.
        Assert.Equal("1", Text("QuestBadge"));
        Do("click QuestsButton");
        Assert.Equal(new[] { "9", "10", "120", "5000", "20" }, new[] { Text("Task2/Done"), Text("Task2/Goal"), Text("Task8/Done"), Text("Task8/Goal"), Text("Task5/Done") });
        Assert.Equal(new[] { 5 }, Enumerable.Range(1, 9).Where(i => Shown("Claim" + i)));
        Do("click Claim5");
        // Claiming task 5 a second time, by a direct call, leaves the coins at 160, so the reward
        // is paid once.
        Find<TaskItem>("Task5").onButtonClick(5);
        Assert.Equal(160, GDM.getCoinCountNumber());
        Assert.False(Shown("Claim5"));
        Assert.Equal("0", Text("QuestBadge"));
        Load("MainMenuScene");
        // The claim is remembered across a reload.
        Assert.Equal("0", Text("QuestBadge"));
        PlayerPrefs.SetInt(G.level_name, 10);
        Load("MainMenuScene");
        // Level 10 meets Task2's goal of 10, so a new row is claimable.
        Assert.Equal("1", Text("QuestBadge"));
        NoErrors();
    }

    [Fact]
    public void RateUsShowsAtATenthLevelAfterAWinOnceAndRatingOpensTheStore()
    {
        PlayerPrefs.SetInt(G.level_name, 10);
        Commondata.game_win_or_lose = true;
        Load("MainMenuScene");
        Assert.False(Shown("RatePopup"));
        // The popup is not up on the first load, but is by this second one, whose RateButton is
        // clicked.
        Load("MainMenuScene");
        Do("click RateButton");
        Assert.False(Shown("RatePopup"));
        Assert.Equal("market://details?id=" + Application.identifier, Application.openedURLs.Single());
        // Rating records "rate" as 1 and the rate level as the current level, 10, so the third
        // load shows no prompt.
        Assert.Equal(new[] { 1, 10 }, new[] { PlayerPrefs.GetInt("rate"), GDM.GetRateLevel() });
        Load("MainMenuScene");
        Assert.False(Shown("RatePopup"));
        NoErrors();
    }

    // Winning level 10 saves it before the map opens, so the prompt shows at once.
    [Fact]
    public void WinningLevel10OpensRateUsOnTheMap()
    {
        PlayerPrefs.SetInt(G.level_name, 9);
        // level_name is one below 10 so that the win's save makes it 10 before the map loads.
        Commondata.rate_is_first_loading = true;
        BubbleManager bm = Level(10);
        Engine.Step(3);
        foreach (float x in new[] { 22f, 120f })
        {
            // Each shot's colour is set before the drag: x below 100 gets Color1, the other
            // Color2.
            bm._shooter.type = x < 100 ? Bubble.Type.Color1 : Bubble.Type.Color2;
            Game.Drag(240, 150, x, 785);
            Engine.Step(1);
        }
        Engine.Step(1);
        Do("click NextButton");
        Assert.True(Shown("RatePopup"));
        NoErrors();
    }

    // Later closes the prompt also before the avatar arrives; the next level's popup then opens.
    [Fact]
    public void RateLaterBeforeTheAvatarArrivesClosesThePrompt()
    {
        PlayerPrefs.SetInt(G.level_name, 10);
        Load("MainStartScene");
        // Runs the level-1 script only up to the step quoted, i.e. with the avatar still on its
        // way; level_name 10 makes the prompt show on the map.
        PlayLevel1(until: "# Back on the map the avatar walks to level 2, the star and coins are saved and level 2's popup opens.");
        Do("click LaterButton");
        Assert.False(Shown("RatePopup"));
        Assert.Equal("2", Text("Stage"));
        NoErrors();
    }

    [Theory]
    [InlineData(9, true, 0, 0, false)]
    [InlineData(0, true, 0, 0, false)]
    [InlineData(10, false, 0, 0, false)]
    [InlineData(10, true, 10, 0, false)]
    public void RatePromptRules(int level, bool won, int rateLevel, int rated, bool shown)
    {
        PlayerPrefs.SetInt(G.level_name, level);
        PlayerPrefs.SetInt("rate", rated);
        GDM.SetRateLevel(rateLevel);
        Commondata.game_win_or_lose = won;
        Commondata.rate_is_first_loading = true;
        Load("MainMenuScene");
        Assert.Equal(shown, Shown("RatePopup"));
        // Every row expects no prompt: levels 9 and 0, a loss, and a rate level already 10. The
        // rate level then stays as given.
        Assert.Equal(shown ? level : rateLevel, GDM.GetRateLevel());
        NoErrors();
    }

    [Fact]
    public void AfterAWonLevelTheMapSavesTheResultMovesTheAvatarAndOpensTheNextLevel()
    {
        Load("MainStartScene");
        PlayLevel1();
        // Level 1 won with one star: star saved, 20 coins, progress 1, and level 2 next.
        Assert.Equal(new[] { 1, 20, 1, 2 }, new[] { GDM.getLevelStar(1), GDM.getCoinCountNumber(), GDM.getLevelNumber(), Commondata.level_number });
        Assert.True(Game.Find("2").transform.position == Game.Find("dogBoard").transform.position);
        Assert.False(Find<butttonAnimation>("2").Lock.activeSelf);
        Assert.Equal("2", Text("Stage"));
        NoErrors();
    }

    // After replaying an older level the locks follow the saved progress.
    [Fact]
    public void AfterReplayingAnOlderLevelTheClearedLevelsStayUnlocked()
    {
        PlayerPrefs.SetInt(G.level_name, 10);
        Won(1, 1);
        // Progress saved at level 10 keeps level 3 and level 11 open after a replay of level 1.
        Assert.False(Find<butttonAnimation>("3").Lock.activeSelf || Find<butttonAnimation>("11").Lock.activeSelf);
        NoErrors();
    }

    // A win below the level's best pays nothing and keeps the best (a win above it: AfterAWonLevel...).
    [Fact]
    public void AWinBelowTheBestPaysNothingAndKeepsTheBest()
    {
        GDM.setLevelStar(3, 3);
        Won(3, 1);
        // Best of 3 at level 3, won with 1: no coins, the best stays 3, and progress stays at 3.
        Assert.Equal(new[] { 0, 3, 3 }, new[] { GDM.getCoinCountNumber(), GDM.getLevelStar(3), GDM.getLevelNumber() });
        NoErrors();
    }

    [Fact]
    public void GoogleLoginCreatesTheCloudRecordAndAWinUploadsItAndScores()
    {
        server = Serve();
        GooglePlayConnection.SignInPlayerId = "g7";
        Load("MainMenuScene");
        Do("click GoogleButton");
        Net();
        // The cloud name is "G" plus the Google player id, then "@", the app identifier and
        // ".user"; Facebook uses "F".
        string name = "Gg7@" + Application.identifier + ".user";
        // The inventory is coins;colour;clean (see the restore test): 0 coins, 3 and 3 boosters,
        // and no stars yet.
        Assert.Equal(new[] { "0", "0;3;3", "" }, Record(name));
        Won(1, 3);
        Net();
        // A 3-star win of level 1 adds 100 coins, and level_score holds one digit per level.
        Assert.Equal(new[] { "1", "100;3;3", "3" }, Record(name));
        // The win also reports 1 to the first leaderboard.
        Assert.Equal(1, GooglePlayManager.Instance.scores[PushUserData.googleLoaderBoardId[0]]);
        NoErrors();
    }

    [Fact]
    public void FacebookLoginWithACloudCopyAheadOffersAndRunsTheRestore()
    {
        server = Serve();
        string body = "{\"name\":\"Ffb1@" + Application.identifier + ".user\",\"current_level\":\"3\",\"inventory\":\"300;7;8\",\"level_score\":\"321\"}";
        // Planted straight on the server before login, ahead of the local save: level 3,
        // "300;7;8", stars "321".
        new HttpClient().PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        FB.LoginUserId = "fb1";
        Load("MainMenuScene");
        Do("click FacebookButton");
        Do("click FacebookLogin");
        Net();
        Do("click RecoverButton");
        // The restore takes the record apart: level 3, 300 coins, 7 colour and 8 clean boosters,
        // and stars 3, 2 and 1 from "321".
        Assert.Equal(new[] { 3, 300, 7, 8, 3, 2, 1 }, new[] { GDM.getLevelNumber(), GDM.getCoinCountNumber(), GDM.getNumClourBull(), GDM.getNumCleanBull(), GDM.getLevelStar(1), GDM.getLevelStar(2), GDM.getLevelStar(3) });
        Assert.False(Shown("RecoverPanel"));
        // Level 4, the one after the restored progress, gets the red sprite of the current level.
        Assert.Equal("RedButton", Find<butttonAnimation>("4").ButtonImage.sprite.name);
        NoErrors();
    }

    [Fact]
    public void TheBannerHidesOnPauseAndShowsOnResume()
    {
        GoogleMobileAd.fill = true;
        Load("MainMenuScene");
        GoogleMobileAdBanner banner = GoogleMobileAd.banners.Last();
        // seen[0] is the banner right after the load; the loop then resumes, pauses, and resumes
        // again (i = 1, 2, 3).
        bool[] seen = { banner.IsOnScreen, false, false, false };
        for (int i = 1; i < 4; i++)
        {
            Engine.ApplicationPause(i == 2);
            seen[i] = banner.IsOnScreen;
        }
        Assert.Equal(new[] { true, true, false, true }, seen);
        NoErrors();
    }

    [Fact]
    public void EscapeOrBackReturnsToTheStartScene()
    {
        Load("MainMenuScene");
        Do("key Escape");
        Assert.Equal("MainStartScene", Scene());
        Load("MainMenuScene");
        Do("click BackButton");
        Assert.Equal("MainStartScene", Scene());
        NoErrors();
    }

    // Frames until the game's HTTP calls (and those their answers start) are done.
    static void Net()
    {
        // One frame lets the requests of the last click start before the pending count is read.
        Engine.Frame();
        Wait(() => CI.HttpClient.HttpClient.Pending == 0);
        Engine.Step(0.2f);
    }

    // The server's record of that user: level, inventory, stars.
    string[] Record(string name)
    {
        // The server must hold exactly one record for the name; Single throws otherwise. Each
        // field is read as a string.
        JsonElement r = JsonDocument.Parse(new HttpClient().GetStringAsync(url + "?name=" + name).Result).RootElement.GetProperty("data").EnumerateArray().Single();
        return new[] { "current_level", "inventory", "level_score" }.Select(f => r.GetProperty(f).GetString()).ToArray();
    }
}
