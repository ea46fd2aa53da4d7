// The start: builds each scene's objects when Unity would load it (on SceneManager.sceneLoaded), with only what the scripts read.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Ricimi;
using I2.Loc;
using static Build;

/// <summary>
/// Builds each scene's objects in code, keyed by scene name. Only the sceneLoaded handler installed
/// by Subscribe calls the builders, so Subscribe must run before a scene loads or that scene gets
/// no objects. The builders and Root share the static roots list.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Top-level objects of the scene now being built. Root adds to it, and the sceneLoaded handler
    /// activates its entries once the builder returns. A new load clears the list but does not
    /// destroy the objects it held.
    /// </summary>
    static List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Each call adds one more handler, so a second call would build every scene's objects twice.
    /// </summary>
    public static void Subscribe()
    {
        // The load mode is not read. A scene name not in the switch gets no objects, and roots
        // stays empty.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // Cleared first, so roots of an earlier scene are not switched on again with this
            // one's.
            roots.Clear();
            switch (scene.name)
            {
                case "MainStartScene": Start(); break;
                case "MainMenuScene": Menu(); break;
                case "MainPlayScene": Play(); break;
                // Both ad scenes share one layout.
                case "AdsExample": case "AdsExample1": Ads(); break;
            }
            // Built inactive so every inspector field is set before Awake, as in a loaded scene.
            foreach (GameObject r in roots) r.SetActive(true);
        };
    }

    /// <summary>
    /// Every top-level object goes through here, passing false as Go's flag, and is recorded for
    /// activation. Children made with Go under a root need no record: they come on with their root,
    /// unless they were themselves made with false, as the panels are.
    /// </summary>
    static GameObject Root(string name, float x = 0, float y = 0, string tag = null)
    {
        GameObject go = Go(name, (Transform)null, x, y, false, tag);
        roots.Add(go);
        return go;
    }

    /// <summary>
    /// An orthographic size of 400 gives a half-height of 400 units, so the view spans y from -400
    /// to 400. The HUD positions below, such as 370 and -370, fit inside that. z = -10 keeps the
    /// camera in front of the objects at z = 0.
    /// </summary>
    static void Cam(string name, string tag = null)
    {
        GameObject go = Root(name, 0, 0, tag);
        go.transform.position = new Vector3(0, 0, -10);
        Camera c = go.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 400;
    }

    /// <summary>
    /// The UI of each scene is built as children of this root.
    /// </summary>
    static GameObject Canvas()
    {
        GameObject c = Root("Canvas");
        c.AddComponent<Canvas>();
        return c;
    }

    /// <summary>
    /// Most buttons here call StartGameScripte methods by name. The exit and settings panels are
    /// made hidden, and sg holds them so its methods can show them.
    /// </summary>
    static void Start()
    {
        Cam("Main Camera", "MainCamera");
        GameObject ui = Canvas();
        GameObject go = Root("StartGame");
        // InitialPlayerPrefs, NativeNotification and AutoChangeCultureInfo share sg's object, so
        // they all wake when that root is switched on.
        StartGameScripte sg = Add<StartGameScripte>(go);
        Add<InitialPlayerPrefs>(go);
        Add<NativeNotification>(go);
        Add<AutoChangeCultureInfo>(go);
        Txt("Title", ui, "Bubble Shooter", 0, 250);
        // The LEVEL parameter is fixed to "1" for the term's text.
        LocalizationParamsManager level = Term("Level", ui, "Level", 0, 200).gameObject.AddComponent<LocalizationParamsManager>();
        level._Params.Add(new LocalizationParamsManager.ParamValue { Name = "LEVEL", Value = "1" });
        // Term builds the label as a child of the button Btn returns.
        Term("PlayLabel", Btn("StartButton", ui, sg, "StartButton", null, 0, 0).gameObject, "Play");
        Term("SettingsLabel", Btn("SettingButton", ui, sg, "ShowSetting", null, -150, -300).gameObject, "Settings");
        Btn("ShareButton", ui, sg, "Share", null, 0, -300);
        Btn("MoreButton", ui, sg, "ShowMore", null, 150, -300);
        // The parent's name decides the toggle's sprites: Toggler under "MusicButton" uses
        // "MusicButton_on" and "MusicButton_off".
        GameObject music = Go("MusicButton", ui, -150, -200);
        Toggler<MusicButton>(Go("Button", music));
        GameObject sound = Go("SoundButton", ui, 150, -200);
        Toggler<SoundButton>(Go("Button", sound));
        sg.panel_exit = Go("ExitPanel", ui, 0, 0, false);
        Txt("Message", sg.panel_exit, "Quit the game?");
        Term("QuitLabel", Btn("ExitYes", sg.panel_exit, sg, "GameExit", null, -100, -100).gameObject, "Quit");
        Btn("ExitNo", sg.panel_exit, sg, "ExitPanelClose", null, 100, -100);
        // The chained assignment stores the hidden panel in sg and keeps it in set for the
        // children below.
        GameObject set = sg.panel_setting = Go("SettingPanel", ui, 0, 0, false);
        Term("Title", set, "Settings", 0, 200);
        // Each slider starts at 1. Its listener is stored persistently by method name, so it is
        // called with the slider's new value.
        Slider ms = Go("MusicSlider", set, 0, 100).AddComponent<Slider>();
        ms.value = 1;
        // uiBg is read from sg at build time, before any Awake has run.
        MusicManager mm = Add<MusicManager>(ms.gameObject);
        mm.uiBg = sg.uibgclip;
        ms.onValueChanged.AddPersistentListener(mm, "SwitchMusic");
        Slider ss = Go("SoundSlider", set, 0, 0).AddComponent<Slider>();
        ss.value = 1;
        ss.onValueChanged.AddPersistentListener(Add<SoundManager>(ss.gameObject), "SwitchSound");
        sg.nitiToggle = Go("NotificationToggle", set, 0, -100).AddComponent<Toggle>();
        sg.nitiToggle.isOn = true;
        // The toggle starts on and reports changes to sg's Notification method.
        sg.nitiToggle.onValueChanged.AddPersistentListener(sg, "Notification");
        // The close button's target is the panel itself, and its method is GameObject.SetActive
        // with false, so a tap hides the settings.
        Btn("CloseButton", set, set, "SetActive", false, 180, 200);
        // A SetLanguage button for each language of the file, and the language dropdown.
        List<string> langs = LocalizationManager.GetAllLanguages();
        // Buttons are spaced 100 apart from x = -50: the first language at -50, the second at 50,
        // the third at 150. Btn gets no target here; the SetLanguage listener is added after it.
        for (int i = 0; i < langs.Count; i++)
        {
            Button b = Btn(langs[i], set, null, null, null, 100 * i - 50, -200);
            SetLanguage l = b.gameObject.AddComponent<SetLanguage>();
            l._Language = langs[i];
            b.onClick.AddPersistentListener(l, "ApplyLanguage");
        }
        GameObject dd = Go("LanguageDropdown", set, 0, -280);
        // The dropdown shows its choice in the "Language" text under it.
        dd.AddComponent<Dropdown>().captionText = Txt("Language", dd);
        dd.AddComponent<SetLanguageDropdown>();

        // A decoration: the mascot cycling its frames.
        GameObject mascot = Root("Mascot", 0, 140);
        Sprite(mascot, "mascot0");
        // The switcher's frames come from Sprites with the count 3, and "mascot0" is the sprite
        // shown at the start.
        Add<SpriteSwitcher>(mascot).SpriteFrames = new List<Sprite>(Sprites("mascot", 3));
    }

    // A text showing a term of the language file through I2's Localize.
    static Text Term(string name, GameObject parent, string term, float x = 0, float y = 0)
    {
        // The text first shows the term's name. Localize is then given the same term through
        // mTerm.
        Text t = Txt(name, parent, term, x, y);
        t.gameObject.AddComponent<Localize>().mTerm = term;
        return t;
    }

    /// <summary>
    /// Needs b to have a parent, since all three sprite names come from the parent's name. With a
    /// root object the parent is null and this would throw.
    /// </summary>
    static void Toggler<T>(GameObject b) where T : MonoBehaviour
    {
        b.AddComponent<Image>().sprite = Spr(b.transform.parent.name + "_on");
        SpriteSwapper sw = b.AddComponent<SpriteSwapper>();
        sw.enabledSprite = Spr(b.transform.parent.name + "_on");
        sw.disabledSprite = Spr(b.transform.parent.name + "_off");
        T t = Add<T>(b);
        Button button = b.AddComponent<Button>();
        // The pack's button: Toggle sets the flag, its SpriteSwapper shows it (two OnClick entries).
        button.onClick.AddPersistentListener(t, "Toggle");
        // Added after Toggle, so it is the second OnClick entry.
        button.onClick.AddPersistentListener(sw, "SwapSprite");
    }

    /// <summary>
    /// SceneTransition targets MainStartScene. The map is a chain of segments, each with its own
    /// prefab names.
    /// </summary>
    static void Menu()
    {
        Cam("Main Camera", "MainCamera");
        GameObject ui = Canvas();
        GameObject mgo = Root("MainMenu");
        MainMenu menu = Add<MainMenu>(mgo);
        Add<SceneTransition>(mgo).scene = "MainStartScene";

        GameObject dog = Root("dogBoard");
        Sprite(dog, "avatar");
        Add<UIMapPhotoMove>(dog);

        GameObject map = Root("Map");
        MapBubbtonTextureChange tex = Add<MapBubbtonTextureChange>(map);
        tex.ButtonIcons = new[] { Spr("icon_timed"), Spr("icon_top"), Spr("icon_save"), Spr("icon_wheel"), Spr("icon_drop") };
        tex.dogBoard = dog;
        MapMoveEvent move = Add<MapMoveEvent>(map);
        // Integer division: with 300 levels this gives 300/10 + 2 = 32 segments; with 700 it gives
        // 72, capped at 62.
        int segs = Mathf.Min(62, Prefabs.Levels / 10 + 2);
        move.ImageSet = new List<buttonImageSet>();
        for (int k = 0; k < segs; k++)
        {
            // Segment k sits 720 units above segment k-1 and is made with false. It names the
            // prefabs "Map/Image" + k and "Map/Buttons" + k.
            buttonImageSet seg = Add<buttonImageSet>(Go("Segment" + k, map, 0, 720 * k, false));
            seg.mapControl = tex;
            seg.prefabName = "Map/Image" + k;
            seg.prefabNameButtons = "Map/Buttons" + k;
            // Links the pair both ways: k's panelDown is k-1, and k-1's panelUp is k. It must run
            // before the Add below, because it reads ImageSet[k - 1]. The first segment has no
            // panelDown and the last has no panelUp.
            if (k > 0) (seg.panelDown = move.ImageSet[k - 1]).panelUp = seg;
            move.ImageSet.Add(seg);
        }

        GameObject top = Go("TopBar", ui, 0, 370);
        mainmenuTopNUmber bar = Add<mainmenuTopNUmber>(top);
        bar.coinCountText = Txt("Coins", top, "", -150);
        bar.heartCountText = Txt("Lives", top, "", 0);
        bar.heartFillTimeText = Txt("LifeTimer", top, "", 60);
        Btn("LivesButton", top, menu, "OpenLives", Clip("click"), -40);
        Btn("ShopButton", top, menu, "OpenAds", Clip("click"), -200);
        Btn("BackButton", ui, menu, "BackToGameStartScene", null, -200, -370);
        GameObject quests = Btn("QuestsButton", ui, menu, "OpenQuest", null, 200, -370).gameObject;
        // The badge text sits at (20, 20) inside the quests button and is given to TaskNumber.
        Add<TaskNumber>(quests).LabelEdit = Txt("QuestBadge", quests, "", 20, 20);
        Btn("FacebookButton", ui, menu, "openFaceBookPanel", null, 200, -300);
        Btn("FriendsButton", ui, menu, "openGoogleFriendPanel", null, 200, -230);
        GameObject gb = Go("GoogleButton", ui, 200, -160);
        // The button and its GoogleLogin share one object, and a tap calls LoginGoogle.
        gb.AddComponent<Button>().onClick.AddPersistentListener(Add<GoogleLogin>(gb), "LoginGoogle");
        Add<GoogleAddBtn>(Go("GoogleAddBtn", gb, -80, 0)); // the native +1 button, placed over this object beside its Google button

        // FaceBookManager lives on the hidden panel, so its login and invite buttons work only
        // once MainMenu shows the panel. Closing goes back through MainMenu.
        GameObject fb = menu.FaceBookPanel = Go("FaceBookPanel", ui, 0, 0, false);
        FaceBookManager fbm = Add<FaceBookManager>(fb);
        Btn("FacebookLogin", fb, fbm, "FaceBookLogin", null, 0, 50);
        Btn("FacebookInvite", fb, fbm, "SendAppInvite", null, 0, -50);
        Btn("CloseButton", fb, menu, "closeFaceBookPanel", null, 180, 200);

        GameObject gf = menu.GoogleFriendPanel = Go("GoogleFriendPanel", ui, 0, 0, false);
        GoogleFriendsList friends = Add<GoogleFriendsList>(gf);
        friends.friendPre = Prefabs.Friend;
        friends.friendNumber = Go("FriendCount", gf, 0, 150).AddComponent<UILabel>();
        friends.GridSet = Go("Grid", gf);
        // GridSet2 is the UIGrid on the same object GridSet refers to.
        friends.GridSet2 = friends.GridSet.AddComponent<UIGrid>();
        Btn("LeaderboardsButton", gf, Add<GoogleLeaderBoards>(gf), "ShowGoogleLoaderBoards", null, -100, -200);
        Btn("AchievementsButton", gf, Add<GoogleAchievements>(gf), "ShowGoogleAchievements", null, 100, -200);
        Btn("CloseButton", gf, menu, "closeGoogleFriendPanel", null, 180, 200);

        // Hidden until MainMenu shows it; both buttons call MainMenu.
        GameObject rec = menu.RecoverPanel = Go("RecoverPanel", ui, 0, 0, false);
        Txt("Message", rec, "Restore your saved progress?");
        Btn("RecoverButton", rec, menu, "RecoverStart", null, -100, -100);
        Btn("CloseButton", rec, menu, "HideRecoverPanel", null, 100, -100);

        // Decorations over the map: a swinging flower on it, the bees and the owl flying their paths.
        GameObject flower = Go("Flower", map, 170, -200);
        Sprite(flower, "flower");
        Add<LevelEffect>(flower);
        // The bees fly at scale 95 and get five paths; the owl below flies at scale 35 and gets
        // four.
        TheBeesPath bees = Add<TheBeesPath>(Flyer("Bees", -200, 250, 95, "bee"));
        bees.path_one = new[] { new Vector3(-100, 300, 0), new Vector3(100, 200, 0), new Vector3(200, 100, 0) };
        bees.path_two = new[] { new Vector3(100, 0, 0), new Vector3(-100, -50, 0) };
        bees.path_three = new[] { new Vector3(-150, 50, 0) };
        bees.path_four = new[] { new Vector3(0, 150, 0), new Vector3(150, 250, 0) };
        bees.path_five = new[] { new Vector3(-200, 250, 0) };
        TheowlPath owl = Add<TheowlPath>(Flyer("Owl", 150, -100, 35, "owl"));
        owl.path_one = new[] { new Vector3(50, 0, 0), new Vector3(-100, 50, 0) };
        owl.path_two = new[] { new Vector3(-150, -50, 0) };
        owl.path_three = new[] { new Vector3(0, -150, 0), new Vector3(150, -150, 0) };
        owl.path_four = new[] { new Vector3(150, -100, 0) };
    }

    // A flying animal at its scale, its body ("shenti") with the blink animator.
    static GameObject Flyer(string name, float x, float y, float scale, string sprite)
    {
        // The root is scaled, so the body sprite is scaled with it. The Animator sits on the body,
        // not on the root.
        GameObject go = Root(name, x, y);
        go.transform.localScale = new Vector3(scale, scale, 1);
        GameObject body = Go("shenti", go);
        Sprite(body, sprite);
        body.AddComponent<Animator>();
        return go;
    }

    /// <summary>
    /// Two cameras, only the first tagged MainCamera. The Controller root carries the ball logic,
    /// with BubbleManager's fields filled from roots, children and prefabs.
    /// </summary>
    static void Play()
    {
        Cam("Main Camera", "MainCamera");
        Cam("CanvasCamera");
        GameObject ui = Canvas();

        GameObject poolGo = Root("poolBall");
        // The pool is named "poolBall", like its object.
        poolGo.AddComponent<PathologicalGames.SpawnPool>().poolName = "poolBall";

        // BubbleGrid, BubbleManager, BubbleDestroy and MainLayerManager share this object, tagged
        // BallController.
        GameObject c = Root("Controller", 0, 0, "BallController");
        Add<BubbleGrid>(c);
        BubbleManager bm = Add<BubbleManager>(c);
        BubbleDestroy bd = Add<BubbleDestroy>(c);
        MadLevelManager.MainLayerManager ml = Add<MadLevelManager.MainLayerManager>(c);
        ml.bullemanage = bm;
        // The same TargetPoint transform, at y = 360, also becomes SavaAnimationEndPos below.
        bd.TargetPoint = Root("TargetPoint", 0, 360).transform;
        bd.ScorePopPerfab = Prefabs.ScorePop;
        bd.ballFallEffect = Prefabs.FallEffect;
        bd.monsterPoint = Prefabs.MonsterPoint;

        bm.game_bg = Root("game_bg");
        bm.ball_parent = Root("ball_parent");
        bm.CreateParent = Root("CreateParent");
        Add<CreateMesh>(bm.CreateParent);
        bm.shoot_point = Root("shoot_point", 0, -300);
        bm.lineMesh = Root("lineMesh", 0, -300);
        bm.LineQiu = Prefabs.LineDot;
        bm.bullbegin = Root("bullbegin", -80, -350);
        bullpath path = Add<bullpath>(bm.bullbegin);
        // The path runs from bullbegin (-80, -350) to shoot_point (0, -300), and path_back holds
        // the same three points reversed.
        path.path = new[] { new Vector3(-80, -350, 0), new Vector3(-40, -315, 0), new Vector3(0, -300, 0) };
        path.path_back = new[] { new Vector3(0, -300, 0), new Vector3(-40, -315, 0), new Vector3(-80, -350, 0) };
        bm.underPressTrans = Root("underPress", 0, -260).transform;
        bm.pressLine = Root("pressLine", 0, -260);
        bm.TopParent = Root("TopParent", 0, 380);
        bm.redLine = Go("redLine", bm.pressLine, 0, 0, false);
        bm.blueLine = Go("blueLine", bm.pressLine);
        bm.energyField = Go("energyField", bm.ball_parent, 0, 0, false);
        bm.monster_54 = Go("monster_54", bm.ball_parent, 0, 0, false);
        bm.thePrefab = Prefabs.Square;
        bm.ball = Prefabs.Ball;
        bm.specialBallPrefabs = Prefabs.SpecialBalls;
        // A trigger 600 wide and 40 high at y = -430, below the cannon, with monsterCollider on
        // it.
        GameObject mc = Root("MonsterCatcher", 0, -430);
        BoxCollider2D catcher = mc.AddComponent<BoxCollider2D>();
        catcher.size = new Vector2(600, 40);
        catcher.isTrigger = true;
        Add<monsterCollider>(mc);
        bm.tuowei = Prefabs.Trail;
        bm.SavaAnimation_dogbone = Prefabs.Dogbone;
        bm.SavaAnimationEndPos = bd.TargetPoint;
        // Reflection fills every public field of BubbleManager that is typed GameObject and named
        // from "effect" onward. Each gets an object from Prefab under the field's own name, with
        // destroyByTime set to one second. A new field of that kind gets one with no change here.
        foreach (FieldInfo f in typeof(BubbleManager).GetFields())
            if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("effect"))
            {
                GameObject e = Prefab(f.Name);
                Add<destroyByTime>(e).DeatroyTime = 1f;
                f.SetValue(bm, e);
            }
        Root("HugePopFire1", 0, 200);
        GameObject meshes = Root("-Meshes");
        Add<RoundedLevel>(meshes);
        meshes.AddComponent<HingeJoint2D>(); // the wheel's pin: its body turns in place
        Go("-Ball", meshes);
        GameObject plane = Root("Plane_animation", 0, -340);
        Sprite(plane, "cannon");
        Add<Sprite_Animation>(plane);

        // The HUD.
        GameObject top = Go("TopBar", ui, 0, 360);
        bm.levelScore = Txt("levelScore", top, "0", -180);
        // The three stars are made hidden, at x = -60, 0 and 60.
        bm.StarImageLeft = Img("StarLeft", top, "star", -60, 0, false).gameObject;
        bm.StarImageMiddle = Img("StarMiddle", top, "star", 0, 0, false).gameObject;
        bm.StarImageRight = Img("StarRight", top, "star", 60, 0, false).gameObject;
        bm.p_change = Add<ProgressChange>(Go("ScoreBar", top, 0, -30));
        bm.p_change.imageSlider = Img("Fill", bm.p_change.gameObject, "bar");
        GameObject goal = Go("Goal", top, 170);
        bm.levelTarget = goal;
        // All seven objective labels are made hidden and handed to target.
        target t = Add<target>(goal);
        t.topTarget = Txt("TopTarget", goal, "Clear the top", 0, 0, false).gameObject;
        t.saveTarget = Txt("SaveTarget", goal, "Save the pets", 0, 0, false).gameObject;
        t.xhuanzhuanTarget = Txt("RotateTarget", goal, "Clear the wheel", 0, 0, false).gameObject;
        t.diaoluoTarget = Txt("DropTarget", goal, "Drop the monsters", 0, 0, false).gameObject;
        t.diaoluoTiger = Txt("TigerTarget", goal, "Drop the tigers", 0, 0, false).gameObject;
        t.diaoluoDragon = Txt("DragonTarget", goal, "Drop the dragons", 0, 0, false).gameObject;
        t.energy = Txt("EnergyTarget", goal, "Fill the energy", 0, 0, false).gameObject;
        bm.n_change = Add<numChanged>(goal);
        bm.n_change.score = Txt("TargetCount", goal, "", 0, -30).gameObject;
        // The chained assignment stores the star manager in BubbleManager too.
        starManager stars = bm.starSet = Add<starManager>(Go("StarManager", top));
        stars.starLeftMove = Prefabs.StarLeft;
        stars.starMiddleMove = Prefabs.StarMiddle;
        stars.starRightMove = Prefabs.StarRight;
        bm.reward_change = Go("RewardProgress", ui, -200, 200);
        RewardProgress rp = Add<RewardProgress>(bm.reward_change);
        rp.ani = bm.reward_change.AddComponent<Animation>();
        rp.pro = bm.reward_change.AddComponent<UIProgressBar>();
        rp.progressTween = bm.reward_change.AddComponent<TweenScale>();
        // The scale tween starts disabled.
        rp.progressTween.enabled = false;
        rp.spriteImage = Go("Streak", bm.reward_change).AddComponent<Animation>();
        rp.streakNumber = rp.spriteImage.gameObject.AddComponent<UISprite>();
        rp.foreSprite = Go("Fore", bm.reward_change).AddComponent<UISprite>();
        rp.backSprite = Go("Back", bm.reward_change).AddComponent<UISprite>();
        rp.streakSprite = Go("StreakLabel", bm.reward_change).AddComponent<UISprite>();
        rp.smallParticle = Go("SmallParticle", bm.reward_change, 0, 0, false);
        rp.bigParticle = Go("BigParticle", bm.reward_change, 0, 0, false);
        // Sprites is given the count 11 for the streak.
        rp.spriteSet = Sprites("streak", 11);

        GameObject bottom = Go("BottomBar", ui, 0, -360);
        ModelShow model = Add<ModelShow>(bottom);
        model.other_gamobj = Go("Shots", bottom, 0, 0, false);
        bm.ShootBallNumber = Txt("ShootBallNumber", model.other_gamobj, "0");
        model.time_gameobj = Go("TimeShow", bottom, 0, 0, false);
        TimeShowControl time = Add<TimeShowControl>(model.time_gameobj);
        time.text_num = Txt("TimeLeft", model.time_gameobj);
        time.image_list = new Image[8];
        time.setImagePosition = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight points on a circle of radius 40, 45 degrees apart: i = 0 gives (40, 0) and i =
            // 4 gives about (-40, 0). Cos and sin of the quarter turns leave tiny float remainders
            // instead of exact zeros.
            time.setImagePosition[i] = new Vector3(40 * Mathf.Cos(i * Mathf.PI / 4), 40 * Mathf.Sin(i * Mathf.PI / 4), 0);
            time.image_list[i] = Img("Segment" + i, model.time_gameobj, "time_segment", time.setImagePosition[i].x, time.setImagePosition[i].y);
        }
        // The tags 11 and 12 go through Btn to ExchangeShootBull, so both boosters share that one
        // method.
        bm.p_clean = Booster("Image_clean", bottom, -170, ml, 11);
        bm.p_clour = Booster("Image_clour", bottom, 170, ml, 12);
        Btn("PauseButton", ui, ml, "gamepause", null, 200, 360);
        // Placed at (-80, -350), the same point as bullbegin.
        Btn("SwapButton", ui, ml, "ExchangeBull", null, -80, -350);

        // The time-mode banner, hidden when its scale tween ends; the top-mode banner, removed by its animation's end event.
        GameObject banner = Txt("TimeModel", model.time_gameobj, "Time mode", 0, 100).gameObject;
        // The tuple assignment below sets four tween fields at once. The tween shrinks the banner
        // to zero over 2 seconds, then sends "TweenScalcomplete" to the banner, where ModelTime
        // is.
        TweenScale shrink = banner.AddComponent<TweenScale>();
        (shrink.to, shrink.duration, shrink.eventReceiver, shrink.callWhenFinished) = (Vector3.zero, 2, banner, "TweenScalcomplete");
        Add<ModelTime>(banner);
        GameObject topBanner = Txt("TopModel", t.topTarget, "Clear the top row!", 0, -80).gameObject;
        Add<Topmodel>(topBanner);
        // Topmodel is added first, so its complete method is on the object when the animation
        // event fires.
        Anim(topBanner, "top_model", 2, "complete");
        // The wheel in the bottom bar, spun by a tap.
        GameObject wheel = Go("SpinWheel", bottom, -220, 0);
        Sprite(wheel, "wheel");
        SpinWheel spin = Add<SpinWheel>(wheel);
        // A linear curve from 0 to 1.
        spin.AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        wheel.AddComponent<Button>().onClick.AddPersistentListener(spin, "Spin");
        // The pet chick, with the shot counter where shots count: its show animation ends in playPartical (a puff, then it
        // flies beside the cannon); a tap calls GiveBubble, whose number flies to the shot counter and adds a shot on arrival.
        GameObject chick = Go("PetChick", model.other_gamobj, 180, 140);
        Sprite(chick, "chick");
        PetChickControl pet = Add<PetChickControl>(chick);
        pet.anima = chick.AddComponent<Animator>();
        pet.path = new[] { new Vector3(150, -290, 0), new Vector3(100, -330, 0) };
        // The particle comes from Prefab("chickParticle") and is given the "puff" sprite.
        pet.prefabPar = Prefab("chickParticle");
        Sprite(pet.prefabPar, "puff");
        Anim(chick, "chick_show", 0.5f, "playPartical");
        chick.AddComponent<Button>().onClick.AddPersistentListener(pet, "GiveBubble");
        pet.numberChick = Go("numberChick", chick, 0, 40, false);
        Sprite(pet.numberChick, "plus1");
        DG.Tweening.DOTweenPath fly = pet.numberChick.AddComponent<DG.Tweening.DOTweenPath>();
        // The counter's position is copied now, at build time. Later moves of the counter do not
        // change this waypoint.
        fly.wps.Add(bm.ShootBallNumber.transform.position);
        // setNumber is on the NumberChick of the flying number itself.
        fly.onComplete.AddPersistentListener(Add<NumberChick>(pet.numberChick), "setNumber");
    }

    // A booster counter on the HUD; a tap uses one (or opens the shop when none is left).
    static Propsscript Booster(string name, GameObject bar, float x, MadLevelManager.MainLayerManager ml, int tag)
    {
        // The button's target is ml, with tag passed through Btn. Propsscript is added onto the
        // same object.
        GameObject go = Btn(name, bar, ml, "ExchangeShootBull", tag, x).gameObject;
        Propsscript p = Add<Propsscript>(go);
        p.AddObj = Img("Add", go, "plus", 0, 0, false).gameObject;
        p.NumberObj = Go("Number", go, 0, 0, false);
        // "Image_clean" gives "cleanCount" and "Image_clour" gives "clourCount".
        p.bullNumber = Txt(name.Replace("Image_", "") + "Count", p.NumberObj);
        return p;
    }

    /// <summary>
    /// The EventSystem root gets no components. Each button calls the TestUI method of its own
    /// name.
    /// </summary>
    static void Ads()
    {
        Cam("Main Camera", "MainCamera");
        GameObject root = Root("UI Root");
        root.AddComponent<UIRoot>();
        Root("EventSystem");
        GameObject go = Root("TestUI");
        TestUI t = Add<TestUI>(go);
        t.NativeAdsParent = Go("NativeAds", root).transform;
        t.versionLbl = Label("Version", root);
        t.serverAdsUpdate = Label("ServerUpdate", root);
        t.listState = Label("ListState", root);
        t.fullState = Label("FullState", root);
        t.bannerState = Label("BannerState", root);
        t.nativeState = Label("NativeState", root);
        Add<RunScript>(Root("RunScript"));
        string[] calls = { "ShowFullAds", "ShowListAds", "CloseBannerAds", "ShowNativeAds", "ShowBannerAds", "ShowBannerAds1", "ShowBannerLowerAds", "ShowBannerUpperAds", "ShowBannerLowerAdsFromWeb", "ShowBannerUpperAdsFromWeb", "LoadOtherScene1", "LoadOtherScene2" };
        // Spaced 50 apart from y = 300: the twelfth button, i = 11, sits at -250, above
        // SetAdsUpdateTime at -320.
        for (int i = 0; i < calls.Length; i++) Btn(calls[i], root, t, calls[i], null, 0, 300 - 50 * i);
        Btn("SetAdsUpdateTime", root, t, "SetAdsUpdateTime", "24", 0, -320);
    }

    /// <summary>
    /// Used only for the TestUI state labels, each a child of the UI root.
    /// </summary>
    static UILabel Label(string name, GameObject parent)
    {
        return Go(name, parent).AddComponent<UILabel>();
    }
}
