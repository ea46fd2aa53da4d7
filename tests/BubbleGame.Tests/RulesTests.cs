// Tests of the rules a level rests on: matching, dropping, special bubbles, score and stars, win and loss per game type, level files.
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    BubbleManager bm;

    // A level as the player reaches it, its guide seen: the goal popup closes after 3 s and input opens.
    void Play(int level)
    {
        bm = Level(level);
        Engine.Step(2.2f);
        Assert.False(bm.isGuide);
    }

    // Level 12, written for the test: the shot file's lines, then the board's rows.
    void Play(string shots, params string[] rows)
    {
        Resources.Register("leveldatashoot12", new TextAsset(shots.Replace('|', '\n')));
        Resources.Register("leveldata12", new TextAsset(string.Join("\n", rows)));
        Play(12);
    }

    int Code(int r, int c) { Bubble b = bm._grid.Get(r, c); return b == null ? 0 : (int)b.type; }

    // Where cell (r, c) is now: its bubble, else the cell's place on the board.
    Vector3 At(int r, int c)
    {
        Bubble b = bm._grid.Get(r, c);
        return b != null ? b.transform.position : Misc.IndexToPosition(bm._boundRect, new Index(r, c));
    }

    // The player aims at a point and lets go, with a shooter of the given colour (0: as dealt).
    void Shoot(int color, Vector3 at, float wait = 1.5f)
    {
        if (color > 0) bm._shooter.type = (Bubble.Type)color;
        Game.Tap(at.x + 240, at.y + 400);
        Engine.Step(wait);
    }

    bool Popup(string name) { return Game.Find("Canvas/" + name) != null; }

    [Fact]
    public void ThreeJoinedAcrossRowsPopTwoStayAndWhatNoLongerHangsDrops()
    {
        Play("20|type 2|target 9", "- - - 1 - - 3 3 - - 2", "- - 1", "- - - 4");
        // (0,3) and (1,2) are neighbours as odd rows sit half a bubble right; (2,3) hangs from (1,2) only.
        Shoot(1, At(2, 2));
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Code(0, 3), Code(1, 2), Code(2, 2), Code(2, 3) });
        Assert.Contains((int)Commondata.current_Fraction - 3 * 60, new[] { 300, 400, 500, 600, 800 });
        float score = Commondata.current_Fraction;
        Shoot(3, At(1, 6));
        Assert.Equal(score + 3 * 80, Commondata.current_Fraction);
        Assert.Equal(1, Singleton<GameDataManager>.Instance.getBatterNumber());
        Shoot(2, At(1, 9));
        Assert.Equal(new[] { 2, 2 }, new[] { Code(0, 10), Code(1, 9) });
        Assert.Equal(0, Commondata.Combo_number);
        Assert.Equal(score + 240, Commondata.current_Fraction);
        NoErrors();
    }

    [Fact]
    public void ARoundBoardHoldsToItsCentreNotToRowZeroAndLosesAShotThatTouchesNothing()
    {
        Play("9|type 4|target 99", "-", "-", "- - - - - 2", "- - - - - 2", "- - - - - 3", "- - - - - 1", "- - - - - 1 4");
        Shoot(1, At(6, 5));
        Assert.Equal(new[] { 2, 2, 3, 0, 0, 0 }, new[] { Code(2, 5), Code(3, 5), Code(4, 5), Code(5, 5), Code(6, 5), Code(6, 6) });
        Assert.Equal(3, bm._grid.Count);
        float score = Commondata.current_Fraction;
        Shoot(1, new Vector3(-200, 380, 0), 3f);
        Assert.Equal(score, Commondata.current_Fraction);
        NoErrors();
    }

    // Past 8 rows the board hangs so that its lowest row stays at the same height, and moves up as rows clear.
    [Fact]
    public void ADeepBoardKeepsItsLowestRowInViewAndShotsStillLandInPlace()
    {
        string even = "5 6 5 6 5 6 5 6 5 6 5", odd = "3 4 3 4 3 4 3 4 3 4";
        Play("20|type 2|target 9", even, odd, even, odd, even, odd, even, odd, even, "3 4 3 4 3 4 2 2 3 4", "1 1");
        Assert.Equal(93.7f, At(10, 0).y, 0.5f);
        Shoot(1, At(10, 0));
        Assert.Equal(new[] { 0, 0 }, new[] { Code(10, 0), Code(10, 1) });
        Assert.Equal(93.7f, At(9, 6).y, 0.5f);
        Shoot(2, At(9, 6));
        Assert.Equal(new[] { 0, 0, 4 }, new[] { Code(9, 6), Code(9, 7), Code(9, 9) });
        Assert.Equal(5 * 11 + 5 * 10 + 2 - 4, bm._grid.Count);
        NoErrors();
    }

    // A shot that touches a rotating (addType 1) or hanging (addType 2) cluster docks into it; three of a colour pop there.
    [Theory]
    [InlineData(10, 2, 4)]
    [InlineData(11, 1, 4)]
    public void ShotsDockIntoAClusterAndPopThere(int level, int r, int c)
    {
        Play(level);
        CreateMesh mesh = level == 10 ? bm.MoveControlList[0] : bm.createMesh;
        Bubble hit = mesh.boxGrid.Get(r, c);
        int count = mesh.boxGrid.Count;
        Shoot((int)hit.type, hit.transform.position);
        Assert.Equal(count + 1, mesh.boxGrid.Count);
        Bubble docked = Enumerable.Range(0, 110).Select(i => mesh.boxGrid.Get(i / 11, i % 11)).Where(b => b != null && b.type == hit.type).OrderBy(b => b.transform.position.y).First();
        Shoot((int)hit.type, docked.transform.position);
        Assert.Equal(count - 1, mesh.boxGrid.Count);
        Assert.True(Commondata.current_Fraction >= 3 * 60);
        NoErrors();
    }

    // Docked in a cluster, clean takes the cluster row it hit and rainbow the touched colour, as on the board.
    [Theory]
    [InlineData(10, "clean", 2, 4, 5)]
    [InlineData(11, "clour", 1, 5, 1)]
    public void CleanAndRainbowDockedInAClusterDoWhatTheyDoOnTheBoard(int level, string item, int r, int c, int left)
    {
        Play(level);
        CreateMesh mesh = level == 10 ? bm.MoveControlList[0] : bm.createMesh;
        Game.Do("click Image_" + item);
        Shoot(0, mesh.boxGrid.Get(r, c).transform.position);
        Assert.Equal(left, mesh.boxGrid.Count);
        NoErrors();
    }

    [Fact]
    public void CleanTakesTheRowItHitsRainbowTakesTheColourBothFree()
    {
        Play("20|type 2|target 9", "5 6 5 6 - - - - 2 2");
        Game.Do("click Image_clour");
        Shoot(0, At(0, 8));
        Assert.Equal(4, bm._grid.Count);
        Game.Do("click Image_clean");
        Shoot(0, At(0, 1));
        Assert.Equal(0, bm._grid.Count);
        Assert.Equal(20, Commondata.current_bull_number);
        Assert.Equal(new[] { 2, 2 }, new[] { PlayerPrefs.GetInt(G.bull_clean_num), PlayerPrefs.GetInt(G.bull_clour_num) });
        NoErrors();
    }

    [Fact]
    public void HardBubblesTakeTheirHitsAndBounceBubblesSendShotsBack()
    {
        Play("20|type 2|target 9", "- 69 - 37 - 1 1 38");
        Shoot(7, At(0, 3));
        Assert.Equal(0, Code(0, 3));
        Shoot(7, At(0, 7));
        Assert.Equal(38, Code(0, 7));
        Shoot(1, At(0, 5));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Code(0, 5), Code(0, 6), Code(0, 7) });
        int count = bm._grid.Count;
        Shoot(5, At(0, 1));
        Assert.Equal(count, bm._grid.Count);
        Assert.NotNull(bm._shooter);
        Assert.Equal(16, Commondata.current_bull_number);
        Game.Do("click Image_clean");
        Shoot(0, At(0, 1));
        Assert.Equal(0, Code(0, 1));
        NoErrors();
    }

    [Fact]
    public void CreatorsHandOutSplashAndBombBubbles()
    {
        Play("20|type 2|target 9", "98 5 6 5 6 5 6 5 6 5 210", "5 6 5 6 5 6 5 6 5 6");
        for (int i = 0; i < 3; i++) Shoot(7, At(1, 1 + 3 * i));
        Assert.Equal(Bubble.Type.Color14, bm._next.type);
        Shoot(7, At(1, 3));
        Assert.Equal(Bubble.Type.Color13, bm._next.type);
        int shots = Commondata.current_bull_number;
        Shoot(0, At(1, 5));
        Assert.Equal(new[] { 6, 0, 0, 0, 6, 0, 0, 0 }, new[] { Code(1, 3), Code(1, 4), Code(1, 5), Code(1, 6), Code(1, 7), Code(2, 4), Code(2, 5), Code(2, 7) });
        int count = bm._grid.Count;
        Shoot(0, At(1, 8));
        Assert.Equal(new[] { 0, count - 2 }, new[] { Code(1, 8), bm._grid.Count });
        Assert.Equal(shots, Commondata.current_bull_number);
        NoErrors();
    }

    // Stars on a win: the max, 2/3 of it (else one: LevelTests' monster win); coins only for the stars above the level's best.
    [Theory]
    [InlineData(300, 0, 2, 50)]
    [InlineData(520, 1, 3, 80)]
    public void AWinGivesStarsByScoreAndCoinsForNewStars(int before, int best, int stars, int coins)
    {
        if (best > 0) Singleton<GameDataManager>.Instance.setLevelStar(12, best);
        Play("5|type 2|target 2", "1 1");
        Assert.Equal(350 * 2, Commondata.max_Fraction);
        bm.ChangeFraction(before);
        Shoot(1, At(0, 0), 2.5f);
        Assert.True(Popup("WinPopup"));
        Assert.Equal(new[] { stars, coins }, new[] { Commondata.current_game_star, Commondata.current_level_add_coin });
        NoErrors();
    }

    // Game types and cluster kinds won on their shipped levels (1 and 5/51/52: LevelTests): colour@row,col of the bubble aimed at.
    [Theory]
    [InlineData(2, "1@1,3 2@1,4")]
    [InlineData(3, "3@1,3")]
    [InlineData(4, "1@5,4 2@5,5")]
    [InlineData(8, "1@1,0 2@1,1 3@1,3 1@1,5 2@1,7 3@1,9")]
    [InlineData(9, "3@5,4 4@5,5")]
    [InlineData(10, "1@0,0 2@0,2")]
    [InlineData(11, "1@0,0 2@0,2")]
    public void EachGameTypeIsWonByItsGoal(int level, string shots)
    {
        Play(level);
        int[][] plan = shots.Split(' ').Select(s => s.Split('@', ',').Select(int.Parse).ToArray()).ToArray();
        // The board waits for the player's first shot.
        Vector3 first = At(plan[0][1], plan[0][2]);
        Engine.Step(8f);
        Assert.True((At(plan[0][1], plan[0][2]) - first).magnitude < 1f, "the board moved before the first shot");
        foreach (int[] n in plan)
        {
            Assert.False(Popup("WinPopup"));
            Shoot(n[0], At(n[1], n[2]));
        }
        Engine.Step(1f);
        Assert.True(Popup("WinPopup"));
        Assert.True(Commondata.game_win_or_lose);
        NoErrors();
    }

    // The press-down level (type 6) spends no shots: it presses 5 units a second from the first shot and is lost when its
    // lowest row reaches the line (row 2 from 333 - 36.4 * 2 - 42 down to -260: about 96 s).
    [Fact]
    public void ThePressDownLevelIsLostWhenItsLowestRowReachesTheLine()
    {
        Play(8);
        Shoot(7, At(0, 5));
        Engine.Step(90);
        Assert.False(Popup("FailedPopup"));
        Engine.Step(10);
        Assert.True(Popup("FailedPopup"));
        Assert.Equal(20, Commondata.current_bull_number);
        NoErrors();
    }

    // Shot file: line 1 the shot count (leading spaces allowed), 2 the game type (11 rows for 4 and 7), 3 the target, 4 the
    // cluster kind (0 when absent); the board's rowsInData counts its lines less one.
    [Theory]
    [InlineData("  7\ntype   2\ntarget 4", "1 1\n\n2", 7, 2, 250, 4, 0, 2)]
    [InlineData("9\ntype 7\ntarget 3\nadd 1", "- 1", 9, 7, 11, 3, 1, 0)]
    public void LevelFilesAreReadLineByLine(string shot, string data, int shots, int type, int rows, int target, int add, int rowsInData)
    {
        Resources.Register("leveldatashoot12", new TextAsset(shot));
        Resources.Register("leveldata12", new TextAsset(data));
        Singleton<Levels>.Instance.LoadLevelData(12);
        Assert.Equal(new[] { shots, shots, type, rows, target, add, rowsInData }, new[] { Commondata.max_bull_number, Commondata.current_bull_number,
            Commondata.current_game_type, G.rows, Commondata.current_target_quliity, Commondata.current_game_addType, G.rowsInData });
        Assert.Equal("1", Singleton<Levels>.Instance.GetLevel(0).data[0, 1]);
    }

    // The map's icons (LevelType) and the play popup (loadLevelTarget, which leaves G.rows alone) agree on every level.
    [Fact]
    public void LevelTypeListMatchesTheLevelFiles()
    {
        var types = Singleton<Levels>.Instance.getLevelTypeList();
        Assert.Equal(Prefabs.Levels, types.Count);
        for (int n = 1; n <= types.Count; n++) Assert.Equal(int.Parse(types[n - 1]), Singleton<Levels>.Instance.loadLevelTarget(n));
        Assert.Equal(250, G.rows);
    }
}
