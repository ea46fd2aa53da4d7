// Tests of the jobs of a level: load, goal/guide/finger popups, shooting, win, loss and buying more, boosters, pause and quit.
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    BubbleManager bm;
    /// <summary>
    /// The saved player data: hearts, coins, stars, stocks and level reached.
    /// </summary>
    static GameDataManager Data => Singleton<GameDataManager>.Instance;

    // The map sets the level and opens the scene (guides seen unless fresh); the goal popup closes after 3 s.
    void Open(int level, bool guidesSeen = true, float wait = 3f)
    {
        bm = Level(level, guidesSeen);
        Engine.Step(wait);
    }

    // Drag from above the cannon (screen 240,100) to a point and let go; the shot lands within a second.
    static void Shoot(float x, float y)
    {
        Game.Drag(240, 150, x, y);
        Engine.Step(1);
    }

    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// 0 for an empty cell, else the bubble's type as an int, so popped and never-filled cells read
    /// alike.
    /// </summary>
    int Code(int r, int c) { Bubble b = bm._grid.Get(r, c); return b == null ? 0 : (int)b.type; }

    [Theory]
    [InlineData(1, "Goal0", "TimeLeft", "60", "ball_parent", 21, "BG2", "gamebgclip1")]
    [InlineData(2, "Goal1", "ShootBallNumber", "5 00/04", "ball_parent", 6, "BG2", "gamebgclip1")]
    [InlineData(4, "Goal3", "ShootBallNumber", "6 00/07", "-Ball", 7, "BG2", "gamebgclip1")]
    public void LoadsTheLevelFromItsFiles(int level, string goal, string counter, string count, string parent, int bubbles, string bg, string music)
    {
        // Only 0.5 s in, so the goal popup is still showing.
        Open(level, true, 0.5f);
        // Exactly one goal image is active, the one for this level's type.
        Assert.Equal(goal, Find<UITargetPanel>("TargetPopup").target.Single(t => t.activeSelf).name);
        // Shooter and next bubble sit under the same parent, so they are left out of the count.
        Assert.Equal(bubbles, Game.Find(parent).GetComponentsInChildren<Bubble>().Count(b => b != bm._shooter && b != bm._next));
        Assert.Equal(bg + "(Clone)", bm.game_bg.transform.GetChild(0).name);
        Assert.Equal(music, Singleton<AudioManager>.Instance.GetComponents<AudioSource>().Single(s => s.clip != null).clip.name);
        // 3.2 s in all, past the popup's 3 s.
        Engine.Step(2.7f);
        Assert.False(Shown("TargetPopup") || bm.isGuide);
        // Level 1 shows only its timer; others add the goal counter, so level 2 gives "5" and
        // "00/04".
        Assert.Equal(count, Text(counter) + (level > 1 ? " " + Text("TargetCount") : ""));
        NoErrors();
    }

    [Fact]
    public void GuideAndFingerHintShowOnceThenUnlockInput()
    {
        Open(1, false);
        Assert.False(Shown("TargetPopup"));
        // The pref already reads 1 while the guide shows, so the guide counts as seen once shown.
        Assert.Equal("Tutorial 1 1", Text("GuidePopup/Target_1/GuideText") + " " + PlayerPrefs.GetInt("guide_Panel_1_edit"));
        Bubble shooter = bm._shooter;
        // This shot is made while the guide is up.
        Shoot(60, 300);
        Do("click YesButton");
        Assert.True(Shown("PanelFingerPopup"));
        // A drag away from where the finger points does not shoot.
        Shoot(60, 300);
        Assert.Same(shooter, bm._shooter);
        // A tap where the finger points removes the hint and shoots.
        Shoot(240, 500);
        Assert.False(Shown("PanelFingerPopup") || shooter == bm._shooter);
        // Reopened without marking guides seen: the saved pref alone keeps guide and finger away.
        Open(1, false);
        Assert.False(Shown("GuidePopup") || bm.isGuide || bm.isFingerTouch);
        NoErrors();
    }

    [Fact]
    public void ShotsBounceParkPopAndDropUntilTheStarAndTheTimedWin()
    {
        Open(1);
        Game.Drag(240, 150, 340, 273);
        // Still in flight 0.2 s after release.
        Engine.Step(0.2f);
        Assert.True(bm._fired);
        Engine.Step(1);
        // Off the right wall into the 1s in the middle: five popped at 60; the first shot took a life.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Code(0, 6), Code(0, 7), Code(1, 5), Code(1, 6) });
        // 300 points for the popped bubbles; 4 hearts, one fewer, for the first shot.
        Assert.Equal("300 4", Text("levelScore") + " " + Data.getHeartNumber());
        Shoot(340, 273);
        Assert.Equal(1, Code(2, 7));
        Shoot(340, 273);
        // The 2s above it pop; the 1 no longer hangs: it falls and scores when it lands.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Code(2, 7), Code(1, 7), Code(0, 8) });
        Assert.Equal("600", Text("levelScore"));
        // The freed bubble lands within another second and adds one of the falling scores.
        Engine.Step(1);
        Assert.Contains((int)Commondata.current_Fraction - 600, new[] { 300, 400, 500, 600, 800 });
        // The score bar's fill is the score's share of the maximum, to four decimals.
        Assert.Equal(Commondata.current_Fraction / Commondata.max_Fraction, Find<Image>("ScoreBar/Fill").fillAmount, 4);
        Shoot(219, 640);
        Assert.False(bm.StarImageLeft.activeSelf);
        Shoot(135, 640);
        Engine.Step(2.5f);
        Assert.True(Commondata.current_Fraction >= Commondata.max_Fraction / 3 && bm.StarImageLeft.activeSelf && !bm.StarImageMiddle.activeSelf);
        Shoot(51, 640);
        Shoot(429, 640);
        Engine.Step(1);
        Assert.True(bm._grid.Count == 0 && Shown("WinPopup"));
        // Winning does not give back the heart the first shot took.
        Assert.Equal(4, Data.getHeartNumber());
        NoErrors();
    }

    [Fact]
    public void DroppingTheMonsterWinsAndNextSavesTheResultOnTheMap()
    {
        // Level 4 reached, so level 5 opens from the map; guide 6 is marked seen.
        Data.setLevelNumber(4);
        PlayerPrefs.SetInt("guide_Panel_6_edit", 1);
        Load("MainMenuScene");
        Do("click 5");
        Do("click PlayButton");
        bm = Find<BubbleManager>("Controller");
        Engine.Step(3);
        Shoot(156, 700);
        Assert.Equal("4", Text("ShootBallNumber"));
        // A second pop in a row: three at 80, the combo bar shows, and the monster falls.
        Shoot(282, 700);
        Assert.Equal("420", Text("levelScore"));
        RewardProgress combo = Find<RewardProgress>("RewardProgress");
        // Combo bar value, its played animation and the goal counter read together.
        Assert.Equal("0.4 rewardProgress 01/01", combo.pro.value + " " + combo.ani.lastPlayed + " " + Text("TargetCount"));
        Engine.Step(1);
        Assert.Equal("Level 5 420 +20", Text("WinPopup/Level") + " " + Text("WinPopup/Score") + " " + Text("WinPopup/Coins"));
        // One star won, two empty.
        Assert.Equal(new[] { "StarSprite", "star_empty", "star_empty" }, Find<UIWinPanel>("WinPopup").Stars.Select(s => s.sprite.name));
        Do("click NextButton");
        Assert.Equal("MainMenuScene", Scene);
        Engine.Step(1);
        // The map saved one star for level 5, 20 coins and level 5 as reached.
        Assert.Equal(new[] { 1, 20, 5 }, new[] { Data.getLevelStar(5), Data.getCoinCountNumber(), Data.getLevelNumber() });
        // The play popup now offers stage 6.
        Assert.Equal("6", Text("PlayGamePopup/Stage"));
        NoErrors();
    }

    // The last level that ships (11): its win is saved on the map and no next level opens.
    [Fact]
    public void WinningTheLastLevelIsSavedWithNoNextLevel()
    {
        // Level 10 reached, so the map opens 11.
        Data.setLevelNumber(10);
        Load("MainMenuScene");
        Open(11);
        foreach (float x in new[] { 22f, 458f })
        {
            // Each corner shot is forced to type Color1 before it is fired.
            bm._shooter.type = Bubble.Type.Color1;
            Shoot(x, 785);
        }
        Engine.Step(1);
        Do("click NextButton");
        Engine.Step(1);
        // The level reached stays 11, as there is no twelfth.
        Assert.Equal(new[] { 1, 11 }, new[] { Data.getLevelStar(11), Data.getLevelNumber() });
        Assert.False(Shown("PlayGamePopup"));
        NoErrors();
    }

    // The tiger (51) and dragon (52) levels are won as level 5 is, by dropping their monster (other kinds: RulesTests).
    [Theory]
    [InlineData(6)]
    [InlineData(7)]
    public void TigerAndDragonLevelsAreWonByDroppingTheMonster(int level)
    {
        Open(level);
        Shoot(156, 700);
        Shoot(282, 700);
        Engine.Step(1);
        Assert.True(Shown("WinPopup") && Text("TargetCount") == "01/01");
        NoErrors();
    }

    // Level 2: five shots stacked at the top left, away from the goal; a second later the no-bubbles popup.
    void RunOutOfShots()
    {
        // Shots at the top left, far from the goal.
        for (int i = 0; i < 5; i++) Shoot(30, 712);
        Engine.Step(1);
        Assert.True(Shown("NoBubblesPopup") && Text("ShootBallNumber") == "0");
    }

    [Fact]
    public void OutOfShotsBuysFiveForTwentyCoinsThenWithoutCoinsTheLevelIsLost()
    {
        // Exactly the price of one purchase.
        Data.AddCoinNumber(20);
        Open(2);
        RunOutOfShots();
        Do("click BuyButton");
        Assert.False(Shown("NoBubblesPopup") || Commondata.game_is_pause);
        // All 20 coins are spent, and five shots are given.
        Assert.Equal("0 5", Data.getCoinCountNumber() + " " + Text("ShootBallNumber"));
        RunOutOfShots();
        // With no coins left, buying opens the no-coin popup, whose close button fails the level.
        Do("click BuyButton");
        Assert.False(Shown("NoBubblesPopup"));
        Do("click NoCoinPopup/CloseButton");
        Assert.Equal("Level 2", Text("FailedPopup/Level"));
        Do("click MenuButton");
        Assert.Equal("MainMenuScene", Scene);
        // A lost level keeps no star.
        Assert.Equal(0, Data.getLevelStar(2));
        NoErrors();
    }

    [Fact]
    public void WithoutCoinsClosingTheAdsPopupLosesTheLevelAndRetryStartsItAgain()
    {
        Open(2);
        RunOutOfShots();
        Do("click BuyButton");
        // No ad ready, so the popup shows its message instead.
        Do("click WatchButton");
        Assert.Equal("No video to watch now", Text("AdsPopup/Message"));
        Do("click AdsPopup/CloseButton");
        Assert.True(Shown("FailedPopup"));
        Do("click RetryButton");
        // Retry restarts level 2: score 0, five shots again.
        Assert.False(Shown("FailedPopup") || Commondata.game_is_end);
        Assert.Equal("2 0 5", Commondata.level_number + " " + Text("levelScore") + " " + Text("ShootBallNumber"));
        NoErrors();
    }

    [Fact]
    public void RewardedVideoGivesMoreShotsOnlyWhenWatchedToTheEnd()
    {
        // No ad left over from an earlier test.
        Advertisement.readyAds.Clear();
        Open(2);
        RunOutOfShots();
        Advertisement.readyAds["rewardedVideo"] = ShowResult.Skipped;
        Do("click VideoButton");
        // A skipped video leaves the popup up and the counter at 0.
        Assert.True(Shown("NoBubblesPopup") && Text("ShootBallNumber") == "0");
        Advertisement.readyAds["rewardedVideo"] = ShowResult.Finished;
        Do("click VideoButton");
        Assert.False(Shown("NoBubblesPopup") || Text("ShootBallNumber") != "5" || bm._shooter == null);
        NoErrors();
    }

    [Fact]
    public void TimeUpBuysFifteenSecondsThenGivingUpGoesBackToTheMap()
    {
        Data.AddCoinNumber(20);
        Open(1);
        // One shot first, so the level has 300 points when it fails.
        Shoot(340, 273);
        Engine.Step(60);
        Assert.True(Shown("NoBubblesPopup"));
        Do("click BuyButton");
        // Bought time is 15 seconds.
        Assert.Equal("15", Text("TimeLeft"));
        // 15 of 60 s left: two of the eight 7.5 s segments.
        Assert.Equal(2, Find<TimeShowControl>("TimeShow").image_list.Count(i => i.transform.localScale.x > 0.5f));
        // The bought time runs out and the popup comes back.
        Engine.Step(15);
        Assert.True(Shown("NoBubblesPopup"));
        Do("click CancelButton");
        Assert.Equal("300", Text("FailedPopup/Score"));
        Do("click MenuButton");
        Assert.Equal("MainMenuScene", Scene);
        NoErrors();
    }

    [Fact]
    public void SwapThenABoosterFromStockIsSpentOnlyWhenShot()
    {
        Open(2);
        Bubble shooter = bm._shooter, next = bm._next;
        Game.Click(Game.Find("SwapButton"));
        // 0.25 s into the swap, both bubbles are between the two places.
        Engine.Step(0.25f);
        // Both travel the bullpath's ways between the cannon (x 0) and the next place (x -80).
        Assert.True(new[] { shooter, next }.All(b => b.transform.position.x > -70 && b.transform.position.x < -10));
        Engine.Step(0.5f);
        // After the swap, shooter and next have traded places and the exchange stock reads 1.
        Assert.True(bm._shooter == next && bm._next == shooter && Data.getExchangeNumber() == 1);
        Assert.Equal(new Vector3(-80, -350, 0), shooter.transform.position);
        Do("click Image_clean");
        Assert.Equal(Bubble.Type.Color11, bm._shooter.type);
        // The color booster replaces the clean one in the cannon.
        Do("click Image_clour");
        Assert.Equal(Bubble.Type.Color12, bm._shooter.type);
        Shoot(261, 712);
        // The shot spent only the color booster: the clean one swapped out is kept, and the shot
        // counter still reads 5, the level 2 start count.
        Assert.Equal(new[] { "3", "2", "5" }, new[] { Text("cleanCount"), Text("clourCount"), Text("ShootBallNumber") });
        NoErrors();
    }

    [Fact]
    public void BoosterShopSellsForTwentyCoinsOrSaysNotEnough()
    {
        // Empty stocks, so a booster tap opens the shop.
        Data.setCleanBall(0);
        Data.setClourBall(0);
        Data.AddCoinNumber(20);
        Open(2);
        Do("click Image_clean");
        Assert.True(Shown("ItemShopPopup"));
        // Clicked and stepped rather than sent through Do, so the result panel can be caught while
        // shown.
        Game.Click(Game.Find("BuyCleanButton"));
        Engine.Step(0.5f);
        Assert.True(Shown("ItemShopResult/Clean"));
        // One clean booster bought; the 20 coins are spent.
        Assert.Equal("1 0", Text("cleanCount") + " " + Data.getCoinCountNumber());
        Engine.Step(1);
        // The result panel hides itself and the game resumes.
        Assert.False(Shown("ItemShopResult") || Commondata.game_is_pause);
        Do("click Image_clour");
        Do("click BuyColorButton");
        // With no coins the simple popup has no OkButton and the stock stays 0.
        Assert.True(Shown("NoCoinPopupSimple") && !Shown("NoCoinPopupSimple/OkButton") && Data.getNumClourBull() == 0);
        Do("click NoCoinPopupSimple/CloseButton");
        // Closing it neither fails the level nor leaves the game paused.
        Assert.False(Shown("NoCoinPopupSimple") || Shown("FailedPopup") || Commondata.game_is_pause);
        NoErrors();
    }

    [Fact]
    public void PauseResumeEscapeAndQuitShowingTheLifeLost()
    {
        Open(2);
        Do("click PauseButton");
        Assert.Equal("Level 2 paused", Text("PausePopup/LevelText"));
        Bubble shooter = bm._shooter;
        Shoot(240, 640);
        // A paused game ignores the drag.
        Assert.Same(shooter, bm._shooter);
        Do("click ResumeButton");
        Assert.False(Shown("PausePopup") || Commondata.game_is_pause);
        Do("key Escape");
        // Before any shot, quitting would cost no life, so the alert shows no LostLife.
        Assert.True(Shown("AlertPopup") && !Shown("AlertPopup/LostLife"));
        Do("click ContinueButton");
        Assert.False(Commondata.game_is_pause);
        // A shot spends a life, so quitting now warns of losing it.
        Shoot(30, 712);
        Do("click PauseButton");
        Do("click QuitButton");
        Assert.True(Shown("AlertPopup/LostLife"));
        Do("click ExitButton");
        Assert.Equal("MainMenuScene", Scene);
        // One heart fewer, for the shot made before quitting.
        Assert.Equal(4, Data.getHeartNumber());
        NoErrors();
    }
}
