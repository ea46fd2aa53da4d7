// The start: the prefabs the game loads by name (Resources paths) and those its scenes point at, with blank art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ricimi;
using static Build;

/// <summary>
/// Builds every prefab the game loads by Resources path, and every prefab its scenes reference
/// through fields, using Build's helpers so each one gets blank art plus the components and
/// children the game's scripts expect. Register is the one entry point. It counts the shipped
/// levels first, because the map segments and their level buttons depend on that count. It then
/// builds the popups, the level-scene prefabs, backgrounds, monsters, tutorials and house ads.
/// Level() stores its prefabs in the public static fields, which are filled only once Register has
/// run. Most popups follow one pattern: Popup&lt;T&gt; makes the prefab and its title, and each
/// button's OnClick names a method on that popup's panel component.
/// </summary>
public static class Prefabs
{
    // Prefabs the scenes' inspector fields point at (not loaded by name).
    public static GameObject[] SpecialBalls;
    /// <summary>
    /// Null until Register runs; every Register call replaces them with newly built prefabs.
    /// </summary>
    public static GameObject Ball, Trail, ScorePop, FallEffect, Dogbone, LineDot, Square, MonsterPoint, StarLeft, StarMiddle, StarRight, Friend;
    /// <summary>
    /// Order matters: TargetPopup gets one hidden text per entry in this order, while PlayGamePopup
    /// takes only the first five.
    /// </summary>
    public static readonly string[] Goals = { "Goal: clear as much as you can before the time runs out", "Goal: clear the top row", "Goal: save the pets", "Goal: clear the rotating board", "Goal: drop the monsters", "Goal: drop the tigers" };

    /// <summary>
    /// Set by Register to the number of consecutive level files found; it also limits which map
    /// buttons get built.
    /// </summary>
    public static int Levels;

    public static void Register()
    {
        // Counted before anything else, because the map segments below are sized from it.
        Levels = LevelCount();
        // Example: 25 levels give min(62, 25/10 + 2) = 4 segments, k = 0 to 3. Segment 2 holds
        // levels 21 to 25, and segment 3 gets only its background, since its range starts past the
        // last level.
        for (int k = 0; k < Mathf.Min(62, Levels / 10 + 2); k++) MapSegment(k, Levels);
        Popups();
        Level();
        // Backgrounds BG1 to BG4, each a sprite prefab at BG/BGk showing art bgk.
        for (int k = 1; k <= 4; k++) Sprite(Prefab("BG" + k, "BG/BG" + k), "bg" + k);
        // Each moving monster shares the bubble art of its number, e.g. Monsters/Ball53_move shows
        // _bubble_53.
        foreach (int n in new[] { 53, 54, 59, 60 }) Sprite(Prefab("Ball" + n + "_move", "Monsters/Ball" + n + "_move"), "_bubble_" + n);
        // Each tutorial prefab carries only a GuideText reading Tutorial n, and that text is what
        // Game.Screen lists for it; targets and panels use separate number lists under two paths.
        foreach (int n in new[] { 1, 2, 4, 6, 7, 8, 9, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 32 })
            Txt("GuideText", Prefab("Target_" + n, "Prefabs/Guide/Target_" + n), "Tutorial " + n);
        foreach (int n in new[] { 21, 22, 23, 24, 25, 26, 28, 29, 30, 31, 33, 34, 35 })
            Txt("GuideText", Prefab("Panel_" + n, "PanelGuide/Panel_" + n), "Tutorial " + n);
        GameObject finger = Prefab("PanelFingerPopup", "Prefabs/PanelFingerPopup");
        Add<UIFingerPanel>(finger);
        // Scales up from zero over 0.3 seconds.
        TweenScale grow = finger.AddComponent<TweenScale>();
        grow.from = Vector3.zero;
        grow.duration = 0.3f;
        Img("Sprite", finger, "finger", 0, 60);
        // The touch zone is tagged touchzone and has a 160 by 160 box collider centred 100 above
        // the popup's origin, 40 above the finger image.
        Go("TouchZone", finger, 0, 100, tag: "touchzone").AddComponent<BoxCollider>().size = new Vector3(160, 160, 10);
        GameObject hinge = Prefab("HingeSet", "PlaySpecial/HingeSet");
        // HingeSet's single child, chainlast, carries a 2D hinge joint 40 above the root.
        Go("chainlast", hinge, 0, 40).AddComponent<HingeJoint2D>();
        GameObject move = Prefab("MoveRotateParent", "MoveRotate/MoveRotateParent");
        // One prefab carries both the move-rotate controller and the rounded-level component.
        Add<MoveRotateControl>(move);
        Add<RoundedMoveLevel>(move);
        Add<InternalAdManager>(Prefab("AdsUI", "AdsUI"));
        // Built last; it reads a file from the APK folder, so Register throws if that file is
        // missing.
        HouseAds();
    }

    // The house ads, named by the bundles the ads server and the APK folder hand out ("prefab <name> ads/<name>").
    static void HouseAds()
    {
        GameObject banner = Prefab("banner", "ads/banner");
        Add<BannerAd>(banner);
        // Three hidden images, Banner0 to Banner2, all at the banner's origin.
        for (int i = 0; i < 3; i++) Img("Banner" + i, banner, "banner" + i, 0, 0, false);
        GameObject full = Prefab("full", "ads/full");
        MoreAppFullScene f = Add<MoreAppFullScene>(full);
        f.AdsObj = new GameObject[3];
        // AdsObj gets three hidden full-screen images, and the close button calls CloseFullPanel
        // on the same component.
        for (int i = 0; i < 3; i++) f.AdsObj[i] = Img("FullAd" + i, full, "full_ad" + i, 0, 0, false).gameObject;
        Btn("CloseButton", full, f, "CloseFullPanel", null, 180, 350);
        GameObject native = Prefab("native", "ads/native");
        NativeAd na = Add<NativeAd>(native);
        na.AdsObj = new GameObject[3];
        // Same layout as the full ad, but the close button sits lower, at y 150, and calls
        // ClosePanel.
        for (int i = 0; i < 3; i++) na.AdsObj[i] = Img("NativeAd" + i, native, "native_ad" + i, 0, 0, false).gameObject;
        Btn("CloseButton", native, na, "ClosePanel", null, 180, 150);
        GameObject list = Prefab("list", "ads/list");
        MoreApp more = Add<MoreApp>(list);
        more.listview = Go("Grid", list).AddComponent<UIGrid>();
        // The row template is a prefab with no Resources path, so it is reached only through
        // more.itemPrefab.
        more.itemPrefab = Prefab("ListItem");
        ListItem item = Add<ListItem>(more.itemPrefab);
        item.icon = Go("Icon", more.itemPrefab, -100).AddComponent<UI2DSprite>();
        item.appLabel = Go("Name", more.itemPrefab).AddComponent<UILabel>();
        // Row layout: Icon at x -100, Name at the centre, Install at x 100.
        item.installbutton = Go("Install", more.itemPrefab, 100);
        // The grid as its author filled it: a row per icon in the app's copy of the list bundle, which the demo shows (texture "icon,<name>,<package>").
        foreach (string line in System.IO.File.ReadLines(System.IO.Path.Combine(WWW.apkAssetsFolder, "list.assetbundle")))
            if (line.StartsWith("texture "))
            {
                // The line is split on commas and the last two parts are taken, so commas earlier
                // in the line shift neither the name nor the package.
                string[] app = line.Split(',');
                // Rows are instantiated under the grid inside the list prefab itself, so they
                // become part of that prefab.
                ListItem row = NGUITools.AddChild(more.listview.gameObject, more.itemPrefab).GetComponent<ListItem>();
                row.name = row.appname = app[app.Length - 2];
                row.packagename = app[app.Length - 1];
                // Substring(8) drops the eight characters of "texture ", so the sprite is named by
                // the whole icon,<name>,<package> string.
                row.iconSprite = Spr(line.Substring(8));
            }
        Btn("CloseButton", list, more, "CloseButton", null, 180, 350);
    }

    // How many levels ship: leveldatashoot1, 2, ... in Resources.
    static int LevelCount()
    {
        int n = 0;
        while (n < G.GameMaxLevel && Resources.Load("leveldatashoot" + (n + 1)) != null) n++;
        return n;
    }

    // Map segment k: its background and its ten level buttons, each named by its level number.
    static void MapSegment(int k, int levels)
    {
        // The segment's background image is scaled to 0.01 of its size.
        Img("MapImage", Prefab("Image" + k, "Map/Image" + k), "map" + k).transform.localScale = Vector3.one * 0.01f;
        GameObject p = Prefab("Buttons" + k, "Map/Buttons" + k);
        // Covers levels 10k+1 to 10k+10, cut at the last level; a segment past the end gets no
        // buttons.
        for (int l = 10 * k + 1; l <= Mathf.Min(10 * k + 10, levels); l++)
        {
            int i = l - 10 * k - 1;
            // Buttons zigzag: even slots at x -100 and odd slots at x 100, rising 70 per slot from
            // y -320. Level 13 is slot 2 of segment 1, at (-100, -180).
            GameObject b = Go(l.ToString(), p, i % 2 == 0 ? -100 : 100, -320 + 70 * i);
            butttonAnimation a = Add<butttonAnimation>(b);
            a.thisButton = b;
            a.ButtonLevel = l;
            a.ButtonImage = b.AddComponent<Image>();
            a.ButtonImage.sprite = Spr("GrayButton");
            // The button starts grey, and its OnClick calls ButtonSendMessage on the same button's
            // script.
            b.AddComponent<Button>().onClick.AddPersistentListener(a, "ButtonSendMessage");
            a.Lock = Img("Lock", b, "lock").gameObject;
            a.SmallIconImage = Img("Icon", b, null, 30, 30);
            a.LevelText = Txt("LevelText", b, l.ToString(), 0, 0, false).gameObject;
            a.stars = new GameObject[6];
            // Six hidden marks: Star1 to Star3 with star art and NoStar1 to NoStar3 with
            // star_empty, each trio at x -20, 0, 20 and y -30, so each won star shares its spot
            // with an empty one.
            for (int s = 0; s < 6; s++) a.stars[s] = Img(s < 3 ? "Star" + (s + 1) : "NoStar" + (s - 2), b, s < 3 ? "star" : "star_empty", -20 + 20 * (s % 3), -30, false).gameObject;
        }
    }

    static T Popup<T>(string name, out GameObject p) where T : Component
    {
        p = Prefab(name, "Prefabs/" + name);
        // The title is the name without "Popup": TargetPopup shows Target and NoCoinPopupSimple
        // shows NoCoinSimple.
        Txt("Title", p, name.Replace("Popup", ""), 0, 200);
        // The panel component is added after the title exists, and Add fills any of its empty art
        // fields.
        return Add<T>(p);
    }

    static SceneTransition To(GameObject p, string scene)
    {
        SceneTransition t = Add<SceneTransition>(p);
        t.scene = scene;
        return t;
    }

    static void Popups()
    {
        GameObject p;

        UITargetPanel target = Popup<UITargetPanel>("TargetPopup", out p);
        target.PopSet = Add<Popup>(p);
        target.target = new GameObject[Goals.Length];
        // Goal texts Goal0 to Goal5 start hidden, one per entry of Goals.
        for (int i = 0; i < Goals.Length; i++) target.target[i] = Txt("Goal" + i, p, Goals[i], 0, 0, false).gameObject;

        UIGuidePanel guide = Popup<UIGuidePanel>("GuidePopup", out p);
        // GuidePopup's Popup component is not stored on its panel, unlike most popups here.
        Add<Popup>(p);
        Btn("YesButton", p, guide, "ClickTheYes", null, 0, -200);

        UIPausePanel pause = Popup<UIPausePanel>("PausePopup", out p);
        pause.PopSet = Add<Popup>(p);
        pause.LevelText = Txt("LevelText", p);
        Btn("ResumeButton", p, pause, "UpPause", null, 0, -100);
        Btn("QuitButton", p, pause, "Back", null, 0, -200);

        UIQuitPanel quit = Popup<UIQuitPanel>("AlertPopup", out p);
        quit.PopSet = Add<Popup>(p);
        quit.SceneTrans = To(p, "MainMenuScene");
        // The lost-life warning starts hidden.
        quit.LostLife = Txt("LostLife", p, "You will lose a life!", 0, 0, false).gameObject;
        Btn("ContinueButton", p, quit, "Continue", null, 0, -100);
        Btn("ExitButton", p, quit, "Exit", null, 0, -200);

        UIItemShop shop = Popup<UIItemShop>("ItemShopPopup", out p);
        Add<Popup>(p);
        // The price is read from G.price_props when Register runs, so a later change to that value
        // leaves this text as built.
        Txt("Price", p, "Booster: " + G.price_props + " coins");
        Btn("BuyCleanButton", p, shop, "Plan_buy_Clean", null, -100, -100);
        Btn("BuyColorButton", p, shop, "Plan_buy_clour", null, 100, -100);
        Btn("CloseButton", p, shop, "Close", null, 180, 200);

        UIItemResultPanel result = Popup<UIItemResultPanel>("ItemShopResult", out p);
        result.PopSet = Add<Popup>(p);
        result.Color = Txt("Color", p, "+1 rainbow bubble", 0, 0, false).gameObject;
        result.Clean = Txt("Clean", p, "+1 clean bubble", 0, 0, false).gameObject;

        foreach (string name in new[] { "NoCoinPopup", "NoCoinPopupSimple" })
        {
            UINoCoinPanel nocoin = Popup<UINoCoinPanel>(name, out p);
            nocoin.PopSet = Add<Popup>(p);
            Txt("Message", p, "Not enough coins");
            // The simple one (from the booster shop, the level already resumed) only closes; out of bubbles, closing ends the level as OK does.
            bool simple = name == "NoCoinPopupSimple";
            if (!simple)
            {
                Btn("OkButton", p, nocoin, "ClickEvent", null, -100, -100);
                Btn("WatchButton", p, nocoin, "WatchTv", null, 100, -100);
            }
            Btn("CloseButton", p, nocoin, simple ? "Close" : "ClickEvent", null, 180, 200);
        }

        ShopLives lives = Popup<ShopLives>("LivesPopup", out p);
        lives.PopSet = Add<Popup>(p);
        lives.GrayLives = new GameObject[5];
        // Five hidden empty-life images from x -120 to 120, 60 apart.
        for (int i = 0; i < 5; i++) lives.GrayLives[i] = Img("Life" + (i + 1), p, "life_empty", -120 + 60 * i, 50, false).gameObject;
        lives.NextLife = Txt("NextLife", p, "", 0, -20);
        Btn("BuyButton", p, lives, "BuyLife", null, 0, -100);
        Btn("CloseButton", p, lives, "Close", null, 180, 200);

        // Opened from the map's shop and from NoCoinPopup's Watch: closing only closes on the map and ends the level in it.
        UINoCoinPanel ads = Popup<UINoCoinPanel>("AdsPopup", out p);
        ads.PopSet = Add<Popup>(p);
        Txt("Message", p, "No video to watch now");
        // Its close button calls the same ClickEvent as NoCoinPopup's OK button.
        Btn("CloseButton", p, ads, "ClickEvent", null, 180, 200);

        UIQuests quests = Popup<UIQuests>("QuestsPopup", out p);
        quests.popSet = Add<Popup>(p);
        for (int i = 1; i <= 9; i++)
        {
            // Nine rows, Task1 to Task9, 45 apart from y 155 down to -205. Each row is a direct
            // child of the popup with several children, so Game.Screen lists each row on its own
            // line.
            GameObject row = Go("Task" + i, p, 0, 200 - 45 * i);
            TaskItem t = Add<TaskItem>(row);
            t.labelEdit = Txt("Id", row, i.ToString(), 0, 0, false);
            t.description = Txt("Description", row, "", -150);
            t.leftLabel = Txt("Done", row, "", 0);
            t.rightLabel = Txt("Goal", row, "", 50);
            t.rightLabel2 = Txt("Reward", row, "", 100);
            t.progress = Go("Progress", row, 30);
            t.progressImage = Img("Fill", t.progress, "progress");
            // Starts hidden and passes its row number i as the argument to onButtonClick.
            t.getReward = Btn("Claim" + i, row, t, "onButtonClick", i, 160, 0, false).gameObject;
        }
        Btn("CloseButton", p, quests, "Close", null, 180, 220);

        UIRatePanel rate = Popup<UIRatePanel>("RatePopup", out p);
        rate.PopSet = Add<Popup>(p);
        Btn("RateButton", p, rate, "ReteMe", null, -100, -100);
        Btn("LaterButton", p, rate, "Close_rete_panel", null, 100, -100);

        PlayPopup play = Popup<PlayPopup>("PlayGamePopup", out p);
        play.SceneSet = To(p, "MainPlayScene");
        play.enabledColor = Color.yellow;
        play.disabledColor = Color.gray;
        play.stageNum = Txt("Stage", p, "", 0, 150);
        play.leftStarImage = Img("Star1", p, "star", -60, 100);
        play.middleStarImage = Img("Star2", p, "star", 0, 110);
        play.rightStarImage = Img("Star3", p, "star", 60, 100);
        play.Items = new GameObject[5];
        // Target0 to Target4 show only the first five goals.
        for (int i = 0; i < 5; i++) play.Items[i] = Txt("Target" + i, p, Goals[i], 0, 40, false).gameObject;
        play.CleanText = Txt("CleanCount", p, "", -80, -40);
        play.ColorText = Txt("ColorCount", p, "", 80, -40);
        // This button is made with no target, so it has no OnClick entry; FreeBoostStart only
        // receives a reference to it.
        Add<FreeBoostStart>(p).rewardButton = Btn("FreeBoostButton", p, null, null, null, 0, -100).gameObject;
        Btn("PlayButton", p, play, "StartGame", null, 0, -180);
        Btn("CloseButton", p, play, "Close", null, 180, 200);

        UIWinPanel win = Popup<UIWinPanel>("WinPopup", out p);
        win.PopSet = Add<Popup>(p);
        win.SceneSet = To(p, "MainMenuScene");
        win.CurrentLevel = Txt("Level", p, "", 0, 150);
        win.CurrentScore = Txt("Score", p, "", 0, 0);
        win.RewardedCoin = Txt("Coins", p, "", 0, -40);
        win.Stars = new Image[3];
        winStarEffect stars = Add<winStarEffect>(p);
        for (int i = 0; i < 3; i++)
        {
            // Three stars at x -60, 0 and 60, y 80, each starting with empty-star art.
            win.Stars[i] = Img("Star" + (i + 1), p, "star_empty", -60 + 60 * i, 80);
            // Each star's own animation, played by winStarEffect when that star is won.
            Animation a = win.Stars[i].gameObject.AddComponent<Animation>();
            a.clip = new AnimationClip { name = "winStar" };
            a.playAutomatically = false;
        }
        stars.winStarLeft = win.Stars[0].gameObject;
        stars.winStarMiddle = win.Stars[1].gameObject;
        stars.winStarRight = win.Stars[2].gameObject;
        stars.dealy = 0.2f;
        Btn("NextButton", p, win, "gamenext", null, 0, -150);
        Btn("ShareButton", p, win, "ShareButton", null, 100, -150);
        // The animation panel, hidden by the event at the end of its animation.
        GameObject panel = Img("AnimationPanel", p, "win_light").gameObject;
        Add<EndAnimationAction>(panel);
        // The end event fires at 1.5 seconds, the clip's length, and calls closeAnimationPanel on
        // the panel.
        Anim(panel, "win_show", 1.5f, "closeAnimationPanel");

        UIFailedPanel failed = Popup<UIFailedPanel>("FailedPopup", out p);
        failed.PopSet = Add<Popup>(p);
        failed.SceneSet = To(p, "MainMenuScene");
        // The AudioSource sits on the popup root and is stored as Blood.
        failed.Blood = p.AddComponent<AudioSource>();
        failed.LevelText = Txt("Level", p, "", 0, 150);
        failed.ScoreText = Txt("Score", p, "", 0, 0);
        // Its second OnClick entry reloads the level (Commondata.level_number is still this one).
        Button retry = Btn("RetryButton", p, failed, "Retry", null, -100, -150);
        // This transition lives on the retry button itself, separate from the popup's own
        // SceneTransition to the menu.
        retry.onClick.AddPersistentListener(To(retry.gameObject, "MainPlayScene"), "PerformTransition");
        Btn("MenuButton", p, failed, "BackToMenu", null, 100, -150);

        UINoBubbles none = Popup<UINoBubbles>("NoBubblesPopup", out p);
        Add<Popup>(p);
        // Like the shop price, the coin cost in this message is fixed when Register runs.
        Txt("Message", p, "Out of bubbles or time: go on for " + G.price_bubbles + " coins?");
        Btn("BuyButton", p, none, "Plan_buy_bubbles", null, -100, -100);
        Btn("VideoButton", p, none, "BuyBubbleReward", null, 100, -100);
        Btn("CancelButton", p, none, "CancelPlanBuy", null, 0, -180);
    }

    // Prefabs of the level scene: bubbles, trail, score pops, effects, stars.
    static void Level()
    {
        Ball = Prefab("ball");
        // The pooled bubble is tagged poolBall and shows the default art _bubble_1.
        Ball.tag = "poolBall";
        Add<Bubble>(Ball);
        Sprite(Ball, "_bubble_1");
        List<GameObject> special = new List<GameObject>();
        foreach (int n in new[] { 53, 54, 59, 60 })
        {
            GameObject m = Special(special, "Ball" + n);
            GameObject ac = Go("monsterAC", m);
            // A child, monsterAC, carries the monster's body and a circle collider of radius 20.
            ac.AddComponent<CircleCollider2D>().radius = 20;
            // The monster's animated body: its controller hears when it comes into view.
            Sprite(ac, "monster" + n);
            Add<MonsterAnimMashineController>(ac).MonsterTag = n;
        }
        CreateBombControl bomb = Add<CreateBombControl>(Special(special, "Ball98"));
        bomb.Center = Go("Center", bomb.gameObject).transform;
        bomb.UpAni = (bomb.UP = Go("Up", bomb.Center, 0, 30).transform).gameObject.AddComponent<Animation>();
        bomb.LeftAni = (bomb.Left = Go("Left", bomb.Center, -26, -15).transform).gameObject.AddComponent<Animation>();
        // The bomb's three arms sit around Center at (0, 30), (-26, -15) and (26, -15), each with
        // its own Animation.
        bomb.RightAni = (bomb.Right = Go("Right", bomb.Center, 26, -15).transform).gameObject.AddComponent<Animation>();
        CreateSplashControl splash = Add<CreateSplashControl>(Special(special, "Ball210"));
        splash.Childs = new GameObject[3];
        // Three hidden stages, Stage0 to Stage2.
        for (int i = 0; i < 3; i++) splash.Childs[i] = Go("Stage" + i, splash.gameObject, 0, 0, false);
        for (int n = 73; n <= 78; n++)
        {
            EnergyMoveControl e = Add<EnergyMoveControl>(Special(special, "Ball" + n));
            e.ForceEable = true;
            e.Size = 40;
            // Even numbers 74, 76 and 78 get leftTrack; 73, 75 and 77 do not.
            e.leftTrack = n % 2 == 0;
            e.moveCenter = Go("Center", e.gameObject).transform;
            // Center at the ball's origin and Up 40 above it, both direct children of the ball.
            e.moveUp = Go("Up", e.gameObject, 0, 40).transform;
        }
        // The laser ball's collider uses the bubble radius G.radius.
        Add<LaserControl>(Special(special, "Ball_21_26")).gameObject.AddComponent<CircleCollider2D>().radius = G.radius;
        Special(special, "BounceBall");
        // Fourteen prefabs in build order: 53, 54, 59, 60, 98, 210, 73 to 78, Ball_21_26,
        // BounceBall.
        SpecialBalls = special.ToArray();
        Trail = Prefab("tuowei");
        FallEffect = Prefab("ballFallEffect");
        ScorePop = Prefab("ScorePop");
        FractionScript fs = Add<FractionScript>(ScorePop);
        // Ten sprites, digit0 to digit9, so index n holds digit n; the three digit renderers, 12
        // apart, all start on digit0.
        fs.sprite_array = Sprites("digit", 10);
        fs.bullemanage01 = Sprite(Go("Digit1", ScorePop, -12), "digit0");
        fs.bullemanage02 = Sprite(Go("Digit2", ScorePop, 0), "digit0");
        fs.bullemanage03 = Sprite(Go("Digit3", ScorePop, 12), "digit0");
        Dogbone = Prefab("SavaAnimation_dogbone");
        Sprite(Dogbone, "dogbone");
        LineDot = Prefab("LineQiu");
        Sprite(LineDot, "dot");
        Square = Prefab("Square");
        Square.tag = "Mesh";
        MonsterPoint = Prefab("monsterPoint");
        Add<destroyByTime>(MonsterPoint);
        StarLeft = Star<starmoveLeft>("starLeftMove", -60);
        StarMiddle = Star<starmoveMiddle>("starMiddleMove", 0);
        StarRight = Star<starmoveRight>("starRightMove", 60);
        Friend = Prefab("Friend");
        Go("Number", Friend).AddComponent<UILabel>();
        Go("Icon", Friend).AddComponent<UITexture>();
        // Friend gets three children, Number, Icon and name, with NGUI label and texture
        // components.
        Go("name", Friend).AddComponent<UILabel>();
    }

    // A bubble with its own prefab (not pooled), named as BubbleManager looks it up.
    static GameObject Special(List<GameObject> list, string name)
    {
        GameObject p = Prefab(name);
        Add<Bubble>(p);
        // The art name comes from the prefab name: Ball53 gives _bubble_53, Ball_21_26 gives
        // _bubble__21_26, and BounceBall becomes Bounce_bubble_ and then _bubble_70.
        Sprite(p, name.Replace("Ball", "_bubble_").Replace("Bounce_bubble_", "_bubble_70"));
        list.Add(p);
        return p;
    }

    // A flying star: a parent the star destroys at the end, and the star with its path to its slot on the HUD.
    static GameObject Star<T>(string name, float x) where T : Component
    {
        GameObject p = Prefab(name);
        GameObject star = Go("star", p);
        Sprite(star, "star");
        // The star starts at zero scale, so it shows nothing until it is scaled up.
        star.transform.localScale = Vector3.zero;
        DG.Tweening.DOTweenPath path = star.AddComponent<DG.Tweening.DOTweenPath>();
        // A single waypoint 360 up at the given x (-60, 0 or 60 for left, middle and right); the
        // path does not play by itself.
        path.wps = new List<Vector3> { new Vector3(x, 360, 0) };
        path.duration = 1;
        path.autoPlay = false;
        T s = Add<T>(star);
        // The fields myTween and parent are looked up by name, so every T passed here needs public
        // instance fields with those names.
        typeof(T).GetField("myTween").SetValue(s, path);
        typeof(T).GetField("parent").SetValue(s, p);
        return p;
    }
}
