// Tests of the in-level effects and decorations: stars, pop-ups, extra bubbles, shooter events, pops, obstacles, decor.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Build;
using Object = UnityEngine.Object;

public class EffectsTests : GameTest
{
    /// <summary>
    /// Set by Play at the start of each test; every helper below that touches the grid reads it.
    /// </summary>
    BubbleManager bm;

    /// <summary>
    /// Opens the level with its guides not marked seen, so a guided level shows its guide. After 3
    /// s, a YesButton still on screen is clicked so the shooter takes input.
    /// </summary>
    void Play(int level)
    {
        bm = Level(level, false);
        Engine.Step(3);
        if (Shown("YesButton")) Game.Do("click YesButton");
    }

    /// <summary>
    /// The names of all clips in oneShots across every AudioSource on the AudioManager singleton,
    /// gathered over the whole test, so a Contains check also passes for a sound played earlier.
    /// </summary>
    static List<string> Sounds() => Singleton<AudioManager>.Instance.GetComponents<AudioSource>().SelectMany(s => s.oneShots).Select(c => c.name).ToList();

    /// <summary>
    /// Passes when x and y both lie within tol, 2 by default, of the expected point; z is not
    /// checked, and the failure message gives the actual position.
    /// </summary>
    static void Near(float x, float y, Vector3 p, float tol = 2) => Assert.True(Mathf.Abs(p.x - x) <= tol && Mathf.Abs(p.y - y) <= tol, "at " + p);

    /// <summary>
    /// Gives the object a 600 by 20 box collider at height y, then adds T and returns it, so the
    /// tests can place a pot or pen under falling bubbles.
    /// </summary>
    static T Catcher<T>(float y) where T : Component
    {
        GameObject go = Go(typeof(T).Name, (Transform)null, 0, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(600, 20);
        return Add<T>(go);
    }

    /// <summary>
    /// UnlinkRemoval, unlike the ChainRemoval used for a pop, leaves the bubble active while it
    /// falls, which is why callers wait frames before checking it.
    /// </summary>
    void Drop(int row, int col) => bm.RemoveBubbles(new List<Index> { new Index(row, col) }, BubbleManager.RemoveType.UnlinkRemoval);

    [Fact]
    public void StarsFlyToTheBarAtAThirdTwoThirdsAndAllOfTheMax()
    {
        Play(2);
        // Integer third of the maximum: a max of 3000 gives 1000.
        int third = (int)Commondata.max_Fraction / 3;
        // One point short of a third, so no left star may be flying yet.
        bm.ChangeFraction(third - 1);
        Assert.Null(Game.Find("starLeftMove"));
        // This point reaches exactly a third; 1.1 s later the flying star is within 2 units of
        // (-60, 360).
        bm.ChangeFraction(1);
        Engine.Step(1.1f);
        Near(-60, 360, Game.Find("starLeftMove/star").transform.position);
        // One more second: the left bar star shows and its flying copy is gone.
        Engine.Step(1f);
        Assert.True(bm.StarImageLeft.activeSelf && Game.Find("starLeftMove") == null);
        // All of the max at once: the right star and the middle one.
        bm.ChangeFraction(2 * third);
        Assert.True(Game.Find("starRightMove") != null && Game.Find("starMiddleMove") != null);
        // 2.2 s lets both remaining flights land.
        Engine.Step(2.2f);
        Assert.True(bm.StarImageMiddle.activeSelf && bm.StarImageRight.activeSelf && Game.Find("starMiddleMove") == null && Game.Find("starRightMove") == null);
        NoErrors();
    }

    [Fact]
    public void PoppedAndDroppedBubblesAndAPotUnderThem()
    {
        Play(1);
        // The first shot is fired here; the later pot check needs this done before a ball falls.
        Find<Sprite_Animation>("Plane_animation").Shoot_middle();
        Engine.Step(2);
        Bubble pop = bm._grid.Get(0, 3), drop = bm._grid.Get(0, 4);
        float score = Commondata.current_Fraction;
        // A chain pop hides the bubble at once, while the one dropped next stays active as it
        // falls.
        bm.RemoveBubbles(new List<Index> { new Index(0, 3) }, BubbleManager.RemoveType.ChainRemoval);
        Drop(0, 4);
        Engine.Frame();
        // Single fails if there is not exactly one pop effect, so the dropped bubble adds none
        // this frame.
        GameObject fx = Object.FindObjectsOfType<destroyByTime>().Single(e => e.name.StartsWith("effect")).gameObject;
        Assert.False(pop.gameObject.activeSelf);
        Near(pop.transform.position.x, pop.transform.position.y, fx.transform.position);
        // At most 60 frames for the dropped bubble to land and score.
        for (int i = 0; i < 60 && drop.gameObject.activeSelf; i++) Engine.Frame();
        int won = (int)(Commondata.current_Fraction - score);
        Assert.True(!drop.gameObject.activeSelf && new[] { 300, 400, 500, 600, 800 }.Contains(won));
        FractionScript sp = Object.FindObjectOfType<FractionScript>();
        // The score pop-up shows the won points as three digit sprites: 400 gives digit4, digit0,
        // digit0. Every allowed value is a multiple of 100 below 1000, so the last two are always
        // zero.
        Assert.Equal(new[] { "digit" + won / 100, "digit0", "digit0" }, new[] { sp.bullemanage01, sp.bullemanage02, sp.bullemanage03 }.Select(r => r.sprite.name));
        float landed = sp.transform.position.y;
        Engine.Step(0.45f);
        // 0.45 s later the pop-up has risen more than 60 units from where it appeared.
        Assert.True(sp.transform.position.y > landed + 60);
        Engine.Step(1.6f);
        // fx compares equal to null once destroyed, so this checks that the effect removed itself.
        Assert.True(!sp.gameObject.activeSelf && fx == null);
        // Over a pot (once the first shot is fired) a falling ball scores the pot's points at once.
        Bubble ball = bm._grid.Get(0, 0);
        // The pot's collider sits 30 units below the top-left ball, in its path as it falls.
        Pot pot = Catcher<Pot>(ball.transform.position.y - 30);
        (pot.score, pot.ScorePopPerfab, pot.ballFallEffect) = (100, Prefabs.ScorePop, Prefabs.FallEffect);
        Engine.Frame();
        score = Commondata.current_Fraction;
        Drop(0, 0);
        Engine.Step(0.4f);
        // Within 0.4 s the ball is gone, exactly the pot's 100 is added, and the pen sound has
        // played.
        Assert.True(!ball.gameObject.activeSelf && score + 100 == Commondata.current_Fraction && Sounds().Contains("collider_pen"));
        // The pot's pop-up shows 100, so its first digit is digit1.
        Assert.Equal("digit1", Object.FindObjectOfType<FractionScript>().bullemanage01.sprite.name);
        NoErrors();
    }

    [Theory]
    [InlineData(1, true, false)]
    [InlineData(2, false, true)]
    [InlineData(8, false, false)]
    public void BottomBarShowsTheTimerOrTheShotsAndTheGoalCounterByType(int level, bool timer, bool shots)
    {
        Play(level);
        // Shots and TargetCount go together: only shot-counted levels show the goal counter.
        Assert.Equal(new[] { timer, shots, shots }, new[] { "TimeShow", "Shots", "TargetCount" }.Select(n => Game.Find(n) != null));
        if (timer) Assert.Equal("60", Text("TimeLeft"));
        if (shots)
        {
            bm.setTargetCurNum(1);
            // Two-digit current over level 2's goal of four.
            Assert.Equal("01/04", Text("TargetCount"));
        }
        NoErrors();
    }

    [Fact]
    public void PetChickAndPlusThreePopUpRefillTheEmptyShooter()
    {
        Play(2);
        // Five shots, one per second, spend level 2's whole stock.
        for (int i = 0; i < 5; i++) { Engine.Step(1); Game.Drag(240, 150, 20, 300); }
        // The last shot away, taps on the chick until it gives a number; the number flies to the counter and adds a shot there.
        PetChickControl chick = Find<PetChickControl>("PetChick");
        // Up to 20 taps, stopping as soon as a NumberChick exists.
        for (int i = 0; i < 20 && Object.FindObjectOfType<NumberChick>() == null; i++) Game.Click(chick.gameObject);
        NumberChick number = Object.FindObjectOfType<NumberChick>();
        // The chick's animator is at tag 1 right after the tap that gave the number.
        Assert.Equal(1, chick.anima.GetInteger("ani_tag"));
        Engine.Step(0.6f);
        // 0.6 s on the animation is back to 0 and the shot is not yet counted.
        Assert.True(chick.anima.GetInteger("ani_tag") == 0 && Commondata.current_bull_number == 0);
        Engine.Step(0.5f);
        // Another 0.5 s: one shot is in the cannon, no next bubble, and the counter reads 1.
        Assert.True(bm._shooter != null && bm._next == null && bm.ShootBallNumber.text == "1");
        Engine.Step(1f);
        // The number object has destroyed itself 1 s later.
        Assert.True(number == null);
        // That shot spent, a "+3 bubbles" pop-up flies to the counter and loads the shooter and the next.
        Game.Drag(240, 150, 20, 300);
        Engine.Step(1);
        // Built inactive under the Canvas so that all its parts are set before it starts.
        GameObject go = Go("PopNumber", Game.Find("Canvas"), 0, 0, false);
        EditPopNumber pop = Add<EditPopNumber>(go);
        (pop.label = go.AddComponent<Text>()).text = "+3";
        DOTweenPath path = pop.myTween = go.AddComponent<DOTweenPath>();
        (path.wps, path.autoPlay) = (new List<Vector3> { bm.ShootBallNumber.transform.position }, false);
        // The path's end calls the pop-up's complete method by name.
        path.onComplete.AddPersistentListener(pop, "complete");
        // The three shots are counted before the pop-up starts.
        Commondata.current_bull_number += 3;
        go.SetActive(true);
        Engine.Step(0.5f);
        // Halfway the shooter is still empty and the pop-up is on its way down toward the counter.
        Assert.True(bm._shooter == null && go.transform.position.y < -100);
        Engine.Step(0.6f);
        // When the path ends the pop-up is gone and both the shooter and the next bubble are
        // loaded.
        Assert.True(go == null && bm._shooter != null && bm._next != null && bm.ShootBallNumber.text == "3");
        NoErrors();
    }

    [Fact]
    public void ShooterAnimationEventsFireOnlyAfterBeginWinOrFail()
    {
        Play(1);
        Bubble shot = bm._shooter;
        Find<Sprite_Animation>("Plane_animation").Shoot_middle();
        // The middle shot marks the bubble fired without setting ball_is_fire.
        Assert.True(bm._fired && !bm.ball_is_fire);
        Engine.Step(1);
        // A second later the shot has landed and a new bubble is in the cannon.
        Assert.True(!bm._fired && bm._shooter != shot);
        foreach (string unlock in new[] { "Shoot_begin", "Shoot_win", "Shoot_faild" })
        {
            // A fresh animation object each round, so no earlier message has already unlocked it.
            Sprite_Animation a = Add<Sprite_Animation>(Go(unlock));
            Engine.Frame();
            a.Shoot_left();
            Assert.False(bm._fired);
            // Only this message lets the next Shoot_left fire; the second step of 1 s lets that
            // shot land before the next round.
            a.SendMessage(unlock);
            a.Shoot_left();
            Assert.True(bm._fired, unlock);
            Engine.Step(1);
        }
        // These clips are checked once, over all rounds together.
        Assert.True(new[] { "clip_middle", "clip_left", "clip_faild" }.All(Sounds().Contains));
        NoErrors();
    }

    [Fact]
    public void EnergyBubbleCatchesTheShotAndFlingsItOn()
    {
        Play(9);
        EnergyMoveControl energy = Object.FindObjectOfType<EnergyMoveControl>();
        // Aimed up and to the left from the cannon, toward the energy bubble.
        Game.Drag(240, 150, 240 - 84, 458);
        // Waits at most 60 frames for the fling to set the new vertical speed.
        for (int i = 0; i < 60 && bm._dy != 0.7f; i++) Engine.Frame();
        Assert.True(bm._dx == -0.5f && bm._dy == 0.7f);
        // The caught shot is held within 25 units of a point 20 left of and 20 above the moveUp
        // mark.
        Near(energy.moveUp.position.x - 20, energy.moveUp.position.y + 20, bm._shooter.transform.position, 25);
        Engine.Step(0.3f);
        Assert.True(energy.ForceEable && !bm._shooterEnergy);
        NoErrors();
    }

    // In a physics level (9): a laser takes the shot; a scheme bar or a windmill sends it back down.
    [Theory]
    [InlineData("laser")]
    [InlineData("scheme")]
    [InlineData("windmill")]
    public void ObstacleInTheShotsWay(string kind)
    {
        Play(9);
        // The laser is a real grid bubble placed by the manager; the other two are plain objects
        // given a 100 by 20 collider and their script.
        GameObject wall = kind == "laser" ? bm.GetOneBubbleAtPosition(new Vector3(0, -150, 0), Bubble.Type.Laser1).gameObject : Go(kind, (Transform)null, 0, -150);
        if (kind != "laser") wall.AddComponent<BoxCollider2D>().size = new Vector2(100, 20);
        if (kind == "scheme") Add<ShcemeCollider>(wall); else if (kind == "windmill") Add<WindmillControl>(wall);
        Bubble next = bm._next;
        // Set above zero so the laser case can show it reset.
        Commondata.Combo_number = 2;
        Game.Drag(240, 150, 240, 700);
        // Frames only while the straight-up shot still rises and is in flight.
        for (int i = 0; i < 20 && bm._dy > 0 && bm._fired; i++) Engine.Frame();
        // The laser ends the shot while it is still rising; the bar and the windmill turn it
        // downward.
        Assert.Equal(kind == "laser", bm._dy > 0);
        Engine.Step(0.5f);
        Assert.True(bm._shooter == next && !bm._fired);
        if (kind != "laser")
        {
            Assert.Contains("bomb", Sounds());
            return;
        }
        Assert.Equal(0, Commondata.Combo_number);
        // A falling bubble that meets the laser pops (no score).
        Bubble drop = bm._grid.Get(5, 5);
        // Sits 15 units under bubble (5, 5), in its fall.
        wall.transform.position = drop.transform.position - new Vector3(0, 15, 0);
        float score = Commondata.current_Fraction;
        Drop(5, 5);
        Engine.Step(0.4f);
        Assert.True(!drop.gameObject.activeSelf && score == Commondata.current_Fraction);
        Assert.Contains(Object.FindObjectsOfType<destroyByTime>(), e => e.name.StartsWith("effect"));
        NoErrors();
    }

    // Level 5 won by dropping its monster into a pen: the pen scores it and sends it home, the win plays two stars.
    [Fact]
    public void PenSendsTheMonsterHomeAndTheWinPopupPlaysOneStarPerStarWon()
    {
        Play(5);
        // A pen at height 240, wide enough for the monster's fall.
        TrigerPen pen = Catcher<TrigerPen>(240);
        (pen.score, pen.position, pen.monsterPoint) = (200, Game.Find("TargetPoint").transform, Prefabs.MonsterPoint);
        Bubble monster = bm.ball_monster_list[0];
        // Starts the score 200 short of two thirds of the maximum, the pen's score.
        bm.ChangeFraction((int)(Commondata.max_Fraction * 2 / 3) - 200);
        // The first shot sets up the pop; the second, straight up, pops three and frees the
        // monster.
        Game.Drag(240, 150, 209, 676);
        Engine.Step(1);
        float score = Commondata.current_Fraction;
        Game.Drag(240, 150, 240, 700);
        Engine.Step(1);
        // The monster is destroyed and a Ball54_move object carries it to the target point.
        Assert.True(monster == null && Game.Find("Ball54_move") != null);
        // Three pops at destroy_fraction[1] each plus the pen's 200.
        Assert.Equal(3 * G.destroy_fraction[1] + 200, Commondata.current_Fraction - score);
        Engine.Step(2);
        Assert.True(Game.Find("Ball54_move") == null && Sounds().Contains("moveToPoint") && Commondata.current_game_star == 2 && !Commondata.UI_win_isvisble);
        // Star1 and Star2 have played their animation; Star3 has not.
        Assert.Equal(new[] { true, true, false }, new[] { 1, 2, 3 }.Select(i => Find<Animation>("WinPopup/Star" + i).lastPlayed != null));
        Assert.True(Shown("WinPopup/AnimationPanel"));
        Engine.Step(1.5f);
        Assert.False(Shown("WinPopup/AnimationPanel"));
        NoErrors();
    }

    [Fact]
    public void MonsterCatcherCountsAFallingMonsterOnce()
    {
        Play(5);
        Bubble monster = bm.ball_monster_list[0];
        // Placed low with strong gravity so it falls past the catcher within 0.8 s.
        monster.transform.position = new Vector3(0, -380, 0);
        monster.gameObject.AddComponent<Rigidbody2D>().gravityScale = 60;
        Engine.Step(0.8f);
        // The goal counter reads exactly 1 after the fall.
        Assert.True(bm.getTargetCurNum() == 1 && monster == null && Game.Find("Ball54_move") != null && Sounds().Contains("dead"));
        NoErrors();
    }

    // The scenes' decorations from the start: the mascot's frames, the flower's swing, the bees and the owl looping
    // their paths, the chick's arrival, the top and time banners going, the wheel spun by taps.
    [Fact]
    public void DecorationsRunWhereTheScenesPlaceThem()
    {
        Load("MainStartScene");
        SpriteRenderer mascot = Find<SpriteRenderer>("Mascot");
        List<string> seen = new List<string> { mascot.sprite.name };
        // Three more frames at 0.26 s each, just past the switch time.
        for (int i = 0; i < 3; i++) { Engine.Step(0.26f); seen.Add(mascot.sprite.name); }
        // The frames cycle and wrap: the fourth sprite is the first again.
        Assert.Equal(new[] { "mascot1", "mascot2", "mascot0", "mascot1" }, seen);
        Find<SpriteSwitcher>("Mascot").SpriteFrames.Clear();
        Engine.Step(0.26f);
        // With no frames the switcher leaves no sprite.
        Assert.Null(mascot.sprite);
        Load("MainMenuScene");
        Transform bees = Game.Find("Bees").transform, owl = Game.Find("Owl").transform;
        // 3.98 s after the menu loads.
        Engine.Step(3.98f);
        Near(-100, 50, owl.position);
        float z = Game.Find("Flower").transform.localEulerAngles.z;
        // The z angle reads in 0 to 360, so a swing of 30 degrees the other way shows as 330;
        // either side must stay within 45 of rest and off zero.
        Assert.True(z != 0 && (z <= 45.1f || z >= 314.9f), "angle " + z);
        Engine.Step(2f);
        // 5.98 s in.
        Near(200, 100, bees.position);
        Engine.Step(7.6f);
        // 13.58 s in: both flying left, mirrored by negative x scale.
        Assert.True(owl.localScale.x == -35f && bees.localScale.x == -95f);
        // The owl loops at 15.5 s, the bees at 22.5 s: unmirrored, flying from their first path again.
        Engine.Step(7f);
        Assert.True(owl.localScale.x == 35f && bees.localScale.x == -95f);
        Engine.Step(2f);
        // At 22.58 s the bees are unmirrored and their body's animator has played its blink state.
        Assert.True(bees.localScale.x == 95f && bees.Find("shenti").GetComponent<Animator>().playedState == "mifeng_zhayan_Animation");
        Assert.Equal("maotouying_zhayan_Animation", owl.Find("shenti").GetComponent<Animator>().playedState);
        // Guides marked seen, so the banners and chick run without a guide in front.
        Level(2);
        Assert.True(Shown("TopModel") && Shown("chickParticle"));
        Engine.Step(2f);
        // Both gone 2 s later, with the chick where it landed.
        Assert.True(!Shown("TopModel") && !Shown("chickParticle"));
        Near(100, -330, Game.Find("PetChick").transform.position);
        // A second tap while the wheel turns is ignored: it ends 270 degrees on.
        Do("click SpinWheel");
        Do("click SpinWheel");
        Engine.Step(1.1f);
        // Checked to one decimal place.
        Assert.Equal(270f, Game.Find("SpinWheel").transform.eulerAngles.z, 1);
        Level(1);
        // Level 1 is timed, so it shows the time banner, hidden after 1.5 s.
        Assert.True(Shown("TimeModel"));
        Engine.Step(1.5f);
        Assert.False(Shown("TimeModel"));
        NoErrors();
    }

    [Fact]
    public void MapSegmentsLoadInViewAndUnloadOutOfView()
    {
        // Level 11 reached, so every map segment has content to load.
        PlayerPrefs.SetInt(G.level_name, 11);
        Commondata.level_number = 11;
        Load("MainMenuScene");
        GameObject map = Game.Find("Map");
        buttonImageSet[] segs = map.GetComponent<MapMoveEvent>().ImageSet.ToArray();
        // Each segment gets a child probe whose SpriteControl points back at it.
        foreach (buttonImageSet s in segs) Sprite(Go("Probe", s.gameObject), "probe").gameObject.AddComponent<SpriteControl>().PanelParent = s;
        Engine.Frame();
        // A segment counts as loaded when both its image and buttons clones are its children.
        bool Loaded(int k) => segs[k].transform.Find("Image" + k + "(Clone)") != null && segs[k].transform.Find("Buttons" + k + "(Clone)") != null;
        Assert.True(Loaded(0) && Loaded(1) && Loaded(2));
        // 1440 units down takes segment 0 out of view.
        map.transform.position -= new Vector3(0, 1440, 0);
        Engine.Frame();
        Assert.True(!Loaded(0) && Loaded(1) && Loaded(2));
        map.transform.position += new Vector3(0, 1440, 0);
        Engine.Frame();
        // Back at the start segment 0 reloads and segment 2 is now unloaded, though all three were
        // loaded at first.
        Assert.True(Loaded(0) && Loaded(1) && !Loaded(2));
        NoErrors();
    }
}
