// BubbleManager's level set-up and aim: background and music, building the board, squares, press-down, touch, firing and the collision tests.
using UnityEngine;
using DG.Tweening;
using Analytics;
public partial class BubbleManager : MonoBehaviour
{
    /// <summary>
    /// Chooses a background prefab and a music clip from Commondata.level_number, then plays the
    /// music and puts the background under game_bg. Each matched range sets type_id and starts one
    /// clip, and type_id then picks which of BG1 to BG4 is loaded. For example, level 40 falls in
    /// 33 to 49, so gamebgclip5 plays and BG/BG4 is placed.
    /// </summary>
    public void playBgAndMusic()
    {
        // Default background. Levels below 1 or above G.GameMaxLevel reach the final else, which
        // changes only the music, so they get BG1.
        int type_id = 1;
        // Ranges are tested in order and the first match wins. From 101 on, the pairing of 1 to 49
        // repeats: 101 to 114 matches 1 to 14, 115 to 125 matches 15 to 25, 126 to 132 matches 26
        // to 32, and 133 up to G.GameMaxLevel matches 33 to 49.
        if (Commondata.level_number >= 1 && Commondata.level_number <= 14)
        {
            type_id = 2;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip1);
        }
        else if (Commondata.level_number >= 15 && Commondata.level_number <= 25)
        {
            type_id = 3;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip3);
        }
        else if (Commondata.level_number >= 26 && Commondata.level_number <= 32)
        {
            type_id = 1;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip2);
        }
        else if (Commondata.level_number >= 33 && Commondata.level_number <= 49)
        {
            type_id = 4;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip5);
        }
        else if (Commondata.level_number >= 50 && Commondata.level_number <= 63)
        {
            type_id = 2;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip4);
        }
        else if (Commondata.level_number >= 64 && Commondata.level_number <= 74)
        {
            type_id = 3;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip2);
        }
        else if (Commondata.level_number >= 75 && Commondata.level_number <= 82)
        {
            type_id = 1;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip3);
        }
        else if (Commondata.level_number >= 83 && Commondata.level_number <= 100)
        {
            type_id = 4;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip1);
        }
        else if (Commondata.level_number >= 101 && Commondata.level_number <= 114)
        {
            type_id = 2;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip1);
        }
        else if (Commondata.level_number >= 115 && Commondata.level_number <= 125)
        {
            type_id = 3;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip3);
        }
        else if (Commondata.level_number >= 126 && Commondata.level_number <= 132)
        {
            type_id = 1;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip2);
        }
        else if (Commondata.level_number >= 133 && Commondata.level_number <= G.GameMaxLevel)
        {
            type_id = 4;
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip5);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayMusic(gamebgclip1);
        }
        // The four branches differ only in the prefab path. Resources.Load needs the prefab at
        // that path under a Resources folder. If it is missing, the load gives null and
        // Instantiate throws.
        if (type_id == 1)
        {
            GameObject bgpre = (GameObject)Resources.Load("BG/BG1");
            GameObject background = Instantiate(bgpre);
            // Assigning the parent keeps the world position, so the next two lines are what place
            // the background at game_bg's origin and scale it relative to game_bg.
            background.transform.parent = (game_bg.transform);
            background.transform.localPosition = Vector3.zero;
            background.transform.localScale = Vector3.one * 0.012f;
        }
        else if (type_id == 2)
        {
            GameObject bgpre = (GameObject)Resources.Load("BG/BG2");
            GameObject background = Instantiate(bgpre);
            background.transform.parent = (game_bg.transform);
            background.transform.localPosition = Vector3.zero;
            background.transform.localScale = Vector3.one * 0.012f;
        }
        else if (type_id == 3)
        {
            GameObject bgpre = (GameObject)Resources.Load("BG/BG3");
            GameObject background = Instantiate(bgpre);
            background.transform.parent = (game_bg.transform);
            background.transform.localPosition = Vector3.zero;
            background.transform.localScale = Vector3.one * 0.012f;
        }
        else if (type_id == 4)
        {
            GameObject bgpre = (GameObject)Resources.Load("BG/BG4");
            GameObject background = Instantiate(bgpre);
            background.transform.parent = (game_bg.transform);
            background.transform.localPosition = Vector3.zero;
            background.transform.localScale = Vector3.one * 0.012f;
        }
    }
    /// <summary>
    /// Rebuilds the board for Commondata.level_number. It discards the current and next shooter
    /// balls, reads the level grid and lays out the bound rectangle. In game types 4 and 7 it also
    /// builds the square meshes. It then places a bubble for each filled cell and sets up moving
    /// groups or the creator for add types 1 and 2. Last, it positions the board and sets score,
    /// row and target state. initData is called before any of this.
    /// </summary>
    public void LoadNextLevel()
    {
        // Logs an analytics event whose single entry carries the level number under the key
        // StartGame.
        MonoSingleton<Flurry>.Instance.LogEvent("LoadNextLevel", new System.Collections.Generic.Dictionary<string, string>(1) {
      {
        "StartGame",
        Commondata.level_number.ToString()
      }
      });
        initData();
        // Pooled balls carry the poolBall tag and go back to ballPool; other balls are destroyed.
        // The field is then nulled, so StartFire and UpdateTouch see no shooter until a new one is
        // assigned.
        if (_next != null)
        {
            if (_next.gameObject.tag == "poolBall")
            {
                ballPool.Despawn(_next.transform, ballPool.transform);
            }
            else
            {
                Destroy(_next.gameObject);
            }
            _next = null;
        }
        if (_shooter != null)
        {
            if (_shooter.gameObject.tag == "poolBall")
            {
                ballPool.Despawn(_shooter.transform, ballPool.transform);
            }
            else
            {
                Destroy(_shooter.gameObject);
            }
            _shooter = null;
        }
        // The level's cell codes are taken from the entry at index 0 after LoadLevelData. If that
        // entry is null, no bubbles are placed and number_index stays 0, so setMaxFraction sets a
        // maximum score of 0.
        Singleton<Levels>.Instance.LoadLevelData(Commondata.level_number);
        LevelData ld = Singleton<Levels>.Instance.GetLevel(0);
        // Bubbles pack in offset rows whose centres are sqrt(3) times the radius apart, plus one
        // radius above the first row and below the last. With rows = 3 and radius = 1, height =
        // 1.732 × 2 + 2 ≈ 5.46 and width = cols × 2. The rect starts at minus half of each, so it
        // is centred on the origin.
        float width = (float)G.cols * G.radius * 2;
        float height = Mathf.Sqrt(3f) * (G.rows - 1) * G.radius + 2 * G.radius;
        _boundRect = new LBRect(-(width) / 2, -(height) / 2, width, height);
        if (Commondata.current_game_type != 4 && Commondata.current_game_type != 7)
        {
            // Temporary placement for scrolling modes. Code below overwrites top once the bubbles
            // exist.
            ball_parent.transform.position = new Vector3(ball_parent.transform.position.x, _boundRect.top, ball_parent.transform.position.z);
        }
        // A fresh visited table sized to the full grid, so no marks carry over from the previous
        // level.
        _visited = new bool[G.rows, G.cols];
        ShowLevelTarget();
        if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
        {
            // GameObject.Find matches active objects by name and returns null when none is found.
            // In these two game types, Meshes receives the bubbles and _Meshes the square
            // backgrounds.
            Meshes = GameObject.Find("-Ball");
            _Meshes = GameObject.Find("-Meshes");
            ball_is_move = true;
        }
        width = (float)G.cols * G.radius * 2;
        height = Mathf.Sqrt(3f) * (G.rows - 1) * G.radius + 2 * G.radius;
        if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
        {
            // For game types 4 and 7 the rect's second coordinate moves by four radii, for example
            // 80 units with radius 20. This shifts every position that Misc.IndexToPosition
            // returns for the rect.
            _boundRect = new LBRect(-(width) / 2, -(height) / 2 + 4 * G.radius, width, height);
        }
        else
        {
            _boundRect = new LBRect(-(width) / 2, -(height) / 2, width, height);
        }
        if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
        {
            // The square holder is placed at cell (4, 5) of the shifted rect before any square is
            // parented to it. Because parenting keeps world positions, the squares then sit
            // exactly on their cells.
            _Meshes.transform.position = Misc.IndexToPosition(_boundRect, new Index(4, 5));
        }
        Target_quantity = Commondata.current_target_quliity;
        _grid.Reset();
        if ((Commondata.current_game_type == 4 || Commondata.current_game_type == 7))
        {
            // ResetSquare empties the squares list. GetSquare indexes that list by creation order,
            // so it must start empty before the loop appends.
            ResetSquare();
        }
        // Detaches CreateParent from any parent. In add type 2 the loop re-parents it to
        // ball_parent at the creator marker's cell.
        CreateParent.transform.parent = null;
        // Add type 1 uses rotating move groups, whose old objects ResetMoveList destroys. Add type
        // 2 uses the creator, which gets gravity scale 2 only if it already has a Rigidbody2D. Any
        // other add type hides the creator.
        if (Commondata.current_game_addType == 1)
        {
            Commondata.moveModeAlive = true;
            ResetMoveList();
        }
        else if (Commondata.current_game_addType == 2)
        {
            CreateParent.SetActive(true);
            Rigidbody2D creatorBody = CreateParent.gameObject.GetComponent<Rigidbody2D>();
            if (creatorBody)
            {
                creatorBody.gravityScale = 2f;
            }
            Commondata.moveModeAlive = true;
        }
        else
        {
            CreateParent.SetActive(false);
        }
        // Counts the bubbles kept on the board; marker cells are not counted. The total feeds
        // setMaxFraction.
        int number_index = 0;
        if (ld != null)
        {
            for (int i = 0; i < G.rows; i++)
            {
                for (int j = 0; j < G.cols; j++)
                {
                    if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
                    {
                        Vector3 mshPos = Misc.IndexToPosition(_boundRect, new Index(i, j));
                        // Even rows get a square for every column, and odd rows skip column 10.
                        // GetSquare depends on this layout: it subtracts one list slot for each
                        // odd row above the requested one.
                        if (i % 2 == 0)
                        {
                            GameObject squrebg = Instantiate(thePrefab);
                            squrebg.transform.position = mshPos;
                            squrebg.transform.parent = (_Meshes.transform);
                            // The name suffix is the number of active Mesh-tagged objects at this
                            // moment. Objects passed to Destroy in ResetSquare earlier in the same
                            // frame are still counted, because Unity removes them at the end of
                            // the frame.
                            GameObject[] all = GameObject.FindGameObjectsWithTag("Mesh");
                            squrebg.name = (squrebg.name + all.Length);
                            squares.Add(squrebg);
                        }
                        else
                        {
                            if (j != 10)
                            {
                                GameObject squrebg = Instantiate(thePrefab);
                                squrebg.transform.position = mshPos;
                                squrebg.transform.parent = (_Meshes.transform);
                                GameObject[] all = GameObject.FindGameObjectsWithTag("Mesh");
                                squrebg.name = (squrebg.name + all.Length);
                                squares.Add(squrebg);
                            }
                        }
                    }
                    // A cell code of "-" or empty means no bubble at that cell.
                    string c = ld.data[i, j];
                    if (c != "-" && c != "-" && c != string.Empty)
                    {
                        Vector3 posi;
                        if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
                        {
                            posi = Misc.IndexToPosition(_boundRect, new Index(i, j));
                        }
                        else
                        {
                            posi = Misc.IndexToPosition(_boundRect, new Index(i, j));
                        }
                        Bubble one = GetOneBubbleAtPosition(posi, Bubble.CharToType(c));
                        // Every other cell code must parse as an integer, or int.Parse throws. A
                        // cell whose code equals moveEditType is a placement marker. Its bubble
                        // only supplies a position and is destroyed once a move group or the
                        // creator has been put there.
                        if (Commondata.current_game_addType > 0 && int.Parse(c) == moveEditType)
                        {
                            if (Commondata.current_game_addType == 1)
                            {
                                // The three lists are filled together, so one index names the same
                                // group in each. IsCollidingOthers reads moveListEdit[n] with
                                // MoveControlList[n], and startCreate receives that index.
                                // rowOfMoveR ends as the row of the last marker in row-major
                                // order.
                                GameObject editeMove = Instantiate(Resources.Load("MoveRotate/MoveRotateParent")) as GameObject;
                                editeMove.gameObject.transform.position = one.transform.position;
                                editeMove.gameObject.transform.parent = ball_parent.transform;
                                moveList.Add(editeMove);
                                MoveControlList.Add(editeMove.GetComponent<MoveRotateControl>());
                                moveListEdit.Add(i);
                                rowOfMoveR = i;
                            }
                            else
                            {
                                // There is a single creator, so when several markers exist the
                                // last one visited decides where it sits.
                                CreateParent.gameObject.transform.position = one.transform.position;
                                CreateParent.gameObject.transform.parent = ball_parent.transform;
                            }
                            Destroy(one.gameObject);
                            if (Commondata.current_game_addType == 1)
                                rowOfMoveR = i;
                        }
                        else
                        {
                            if (Commondata.current_game_addType == 2)
                            {
                                // Types 81 to 88 widen the tracked column span and get a hinge a
                                // second later. AddLine becomes 2 once the span reaches 9, or 3
                                // once it reaches 6. For example, columns 1 and 8 give a span of
                                // 7, so AddLine = 3. A smaller span leaves AddLine unchanged.
                                if ((int)one.type >= 81 && (int)one.type <= 88)
                                {
                                    if (colMax < j)
                                        colMax = j;
                                    if (colMin > j)
                                        colMin = j;
                                    if (colMax - colMin >= 9)
                                        AddLine = 2;
                                    else if (colMax - colMin >= 6)
                                        AddLine = 3;
                                    hingeNumber++;
                                    rowOfMoveR = i;
                                    StartCoroutine(setCreater(one));
                                }
                            }
                            // Types 98 and 210 write their own row and column into their component
                            // and join their list. If the component is absent, the bubble is still
                            // placed but not listed.
                            if (int.Parse(c) == 98)
                            {
                                CreateBombControl bombset = one.gameObject.GetComponent<CreateBombControl>();
                                if (bombset)
                                {
                                    bombset.selfIndex.row = i;
                                    bombset.selfIndex.col = j;
                                    ball_98_list.Add(bombset);
                                }
                            }
                            else if (int.Parse(c) == 210)
                            {
                                CreateSplashControl splashset = one.gameObject.GetComponent<CreateSplashControl>();
                                if (splashset)
                                {
                                    splashset.selfIndex.row = i;
                                    splashset.selfIndex.col = j;
                                    ball_210_list.Add(splashset);
                                }
                            }
                            // In game types 5, 51 and 52, codes 101 to 200 get an extra circle
                            // collider of radius 20. Types Color54, Color59 and Color60 go into
                            // ball_monster_list instead of the grid, so grid scans such as
                            // IsCollidingOthers never reach them.
                            if (Commondata.current_game_type == 5 || Commondata.current_game_type == 51 || Commondata.current_game_type == 52)
                            {
                                if (int.Parse(c) > 100 && int.Parse(c) <= 200)
                                {
                                    CircleCollider2D hinCol = one.gameObject.AddComponent<CircleCollider2D>();
                                    hinCol.radius = 20f;
                                }
                                if (one.type == Bubble.Type.Color54 || one.type == Bubble.Type.Color59 || one.type == Bubble.Type.Color60)
                                {
                                    ball_monster_list.Add(one);
                                }
                                else
                                {
                                    _grid.Set(i, j, one);
                                }
                            }
                            else
                            {
                                _grid.Set(i, j, one);
                            }
                            // In game types 4 and 7 the bubble keeps its own row and column and
                            // moves with the "-Ball" object. In other types it is parented to
                            // ball_parent, so the tween in UpdateUnderpressure carries it.
                            if (Commondata.current_game_type == 4 || Commondata.current_game_type == 7)
                            {
                                one.row = i;
                                one.col = j;
                                one.transform.parent = (Meshes.transform);
                            }
                            else
                            {
                                one.gameObject.transform.parent = ball_parent.transform;
                            }
                            number_index++;
                            // Cells are visited in row-major order, so G.rowsInData ends as the
                            // row of the last placed bubble, which is the deepest filled row.
                            if (Commondata.moveModeAlive == true)
                                G.rowsInData = i;
                        }
                    }
                }
            }
        }
        // Groups and the creator start only after every cell is placed. Each move group receives
        // its index in MoveControlList.
        if (Commondata.current_game_addType == 1)
        {
            for (var indexz = 0; indexz < MoveControlList.Count; indexz++)
            {
                MoveControlList[indexz].startCreate(indexz);
            }
        }
        else if (Commondata.current_game_addType == 2)
        {
            createMesh.startCreate();
        }
        // In scrolling modes the board top is put below the origin. With radius 20 and show_rows
        // 8, top = −1.732 × 40 × 10 + 40 ≈ −652.8.
        if (Commondata.current_game_type != 4 && Commondata.current_game_type != 7)
        {
            _boundRect.top = -Mathf.Sqrt(3f) * 2 * G.radius * (show_rows + 2) + 2 * G.radius;
            ball_parent.transform.position = new Vector3(ball_parent.transform.position.x, _boundRect.top, ball_parent.transform.position.z);
        }
        sprite_animation.Shoot_begin();
        // The maximum score is derived from the number of bubbles placed above.
        setMaxFraction(number_index);
        is_first_loader = true;
        // current_max_rows starts at the deepest filled row. In add type 2 it can grow to
        // G.rowsMoveData + rowOfMoveR + AddLine; for example, 4 + 3 + 2 = 9 replaces 7.
        current_max_rows = G.rowsInData;
        if (Commondata.current_game_addType == 2)
        {
            numberTemp = G.rowsMoveData + rowOfMoveR + AddLine;
            if (numberTemp > current_max_rows)
                current_max_rows = numberTemp;
        }
        if (Commondata.current_game_type == 6)
        {
            pressLine.SetActive(true);
            TopParent.SetActive(true);
            redLine.SetActive(false);
            blueLine.SetActive(true);
        }
        // Matching last_row_count to current_max_rows means UpdateUnderpressure does not scroll on
        // its first call. It scrolls only after current_max_rows drops below the stored count.
        last_row_count = current_max_rows;
        // Places the board and records what the goal is counted against.
        initTargetData();
        // Game type 7 turns the square holder into a falling physics body. A circle collider is
        // enabled or added, a Rigidbody2D gets gravity scale 0.5, the layer becomes
        // G.MoveRotateLayer and the energy field is shown. Types other than 4 and 7 run resetLayer
        // with 2 seconds; type 4 does neither.
        if (Commondata.current_game_type != 4)
        {
            if (Commondata.current_game_type == 7)
            {
                CircleCollider2D _col = _Meshes.GetComponent<CircleCollider2D>();
                if (_col)
                {
                    _col.enabled = true;
                }
                else
                {
                    _col = _Meshes.AddComponent<CircleCollider2D>();
                }
                Rigidbody2D _Ridgd2d = _Meshes.GetComponent<Rigidbody2D>();
                if (_Ridgd2d)
                {
                    _Ridgd2d.gravityScale = 0.5f;
                }
                else
                {
                    _Ridgd2d = _Meshes.AddComponent<Rigidbody2D>();
                    _Ridgd2d.gravityScale = 0.5f;
                }
                _Meshes.layer = G.MoveRotateLayer;
                energyField.SetActive(true);
            }
            else
            {
                StartCoroutine(resetLayer(2f));
            }
        }
        Commondata.top_target_show = true;
        // Turns off star images 1, 2 and 3.
        for (int i = 1; i < 4; i++)
        {
            setStarImage(i, false);
        }
        levelTarget.GetComponent<target>().changgeAcivae();
        // Shows the remaining shot count.
        ShootBallNumber.text = (Commondata.current_bull_number.ToString());
    }
    /// <summary>
    /// The maximum score is the adjusted per-bubble value times the bubble count. Levels below 10
    /// take 100 off G.each_bull_fraction. Later levels add 100 in ClassicMode_ALL and take 50 off
    /// otherwise. With a per-bubble value of 300, level 12, a non-classic mode and 40 bubbles: (300
    /// − 50) × 40 = 10000.
    /// </summary>
    void setMaxFraction(int bull_num_set)
    {
        float factor = G.each_bull_fraction;
        if (Commondata.level_number < 10)
        {
            factor -= 100f;
        }
        else
        {
            if (Commondata.current_game_type == GameType.ClassicMode_ALL)
            {
                factor += 100f;
            }
            else
            {
                factor -= 50f;
            }
        }
        Commondata.max_Fraction = factor * bull_num_set;
    }
    /// <summary>
    /// Opens the target popup and sets isGuide.
    /// </summary>
    void ShowLevelTarget()
    {
        Singleton<GameDataManager>.Instance.SpawnPanel("TargetPopup");
        isGuide = true;
    }
    /// <summary>
    /// After one second, attaches a HingeSet chain at the bubble, parents it there and adds it to
    /// createMesh.hinges. The chain's "chainlast" joint is then linked to the creator's
    /// Rigidbody2D. The first call that finds no body adds one with mass 600 and frozen rotation,
    /// and later calls reuse it. Gravity scale 2 comes only from LoadNextLevel, and only if the
    /// body already existed then.
    /// </summary>
    System.Collections.IEnumerator setCreater(Bubble one)
    {
        yield return new WaitForSeconds(1f);
        GameObject hinge = Instantiate(Resources.Load("PlaySpecial/HingeSet"), one.transform.position, Quaternion.identity) as GameObject;
        hinge.transform.parent = one.transform;
        createMesh.hinges.Add(hinge);
        Rigidbody2D rig = CreateParent.GetComponent<Rigidbody2D>();
        if (rig == null)
        {
            rig = CreateParent.AddComponent<Rigidbody2D>();
            rig.mass = 600f;
            rig.freezeRotation = true;
        }
        HingeJoint2D jin = hinge.transform.Find("chainlast").gameObject.GetComponent<HingeJoint2D>();
        jin.connectedBody = rig;
    }
    /// <summary>
    /// Maps a cell to its square in the list LoadNextLevel builds, where odd rows hold one square
    /// fewer. The loop counts the odd rows from 0 to row − 1, and each removes one slot. For row 3,
    /// column 2, only row 1 is odd, so the index is 3 × G.cols + 2 − 1.
    /// </summary>
    public GameObject GetSquare(int row, int col)
    {
        int missingSquares = 0;
        for (int i = row - 1; i >= 0; i--)
        {
            if (i % 2 != 0)
            {
                missingSquares++;
            }
        }
        return squares[row * G.cols + col - missingSquares];
    }
    /// <summary>
    /// Replaces the list, destroys every active Mesh-tagged object and resets the RoundedLevel on
    /// "-Meshes". That object must exist, since Find returns null otherwise.
    /// </summary>
    public void ResetSquare()
    {
        squares = new System.Collections.Generic.List<GameObject>();
        GameObject[] squrerGids = GameObject.FindGameObjectsWithTag("Mesh");
        foreach (GameObject S in squrerGids)
        {
            Destroy(S);
        }
        GameObject.Find("-Meshes").GetComponent<RoundedLevel>().Reset();
    }
    /// <summary>
    /// Entries already destroyed compare as false in Unity and are skipped. All three lists are
    /// cleared together so they stay index-aligned.
    /// </summary>
    void ResetMoveList()
    {
        for (int indexR = 0; indexR < moveList.Count; indexR++)
        {
            if (moveList[indexR])
                Destroy(moveList[indexR]);
        }
        moveList.Clear();
        MoveControlList.Clear();
        moveListEdit.Clear();
    }
    /// <summary>
    /// Scrolls the board as rows clear and checks how close the lowest row is to the pressure line.
    /// Once iswinorlose is set, it returns at once.
    /// </summary>
    void UpdateUnderpressure()
    {
        if (iswinorlose)
        {
            return;
        }
        // Runs only when the row count dropped since the last call. The cap rowsHeight uses
        // current_max_rows when that is at least show_rows, and show_rows otherwise. Top is only
        // ever lowered to the cap, never raised, and ball_parent tweens to it over 0.2 s.
        if (last_row_count > current_max_rows)
        {
            last_row_count = current_max_rows;
            float rowsHeight;
            if (current_max_rows >= show_rows)
            {
                rowsHeight = Mathf.Sqrt(3f) * G.radius * (current_max_rows + 2) + 2 * G.radius;
                if (_boundRect.top > rowsHeight)
                {
                    _boundRect.top = rowsHeight;
                }
                ball_parent.transform.DOMoveY(_boundRect.top, 0.2f).SetEase(Ease.Linear);
            }
            else
            {
                rowsHeight = Mathf.Sqrt(3f) * G.radius * show_rows + 2 * G.radius;
                if (_boundRect.top >= rowsHeight)
                {
                    _boundRect.top = rowsHeight;
                }
                ball_parent.transform.DOMoveY(_boundRect.top, 0.2f).SetEase(Ease.Linear);
            }
        }
        // This is the y of the lowest row's bottom: top, minus sqrt(3) times the radius per row,
        // minus two radii. With top 500, radius 20 and 10 rows: 500 − 346.4 − 40 = 113.6. Below
        // underPressTrans the game is lost. With the line at 50, 113.6 < 130 falls inside the
        // 80-unit warning band.
        float last_row_pos = _boundRect.top - Mathf.Sqrt(3f) * G.radius * current_max_rows - 2 * G.radius;
        if (last_row_pos < underPressTrans.position.y)
        {
            iswinorlose = true;
            pressLine.SetActive(false);
            TopParent.SetActive(false);
            CancerPlayBuy();
        }
        else if (last_row_pos < (underPressTrans.position.y + 80))
        {
            // Both timers add frame time. Every 0.3 s the lines swap colour, and a swap plays the
            // alert only once more than 0.8 s has built up, so about every third swap. The timers
            // keep their values when the board leaves this band.
            pressTime += Time.deltaTime;
            pressAudio += Time.deltaTime;
            if (pressTime > 0.3f)
            {
                if (pressAudio > 0.8f)
                {
                    pressAudio = 0;
                    Singleton<AudioManager>.Instance.PlaySound(pressAlert);
                }
                pressTime = 0;
                if (pressColor)
                {
                    blueLine.SetActive(true);
                    redLine.SetActive(false);
                    pressColor = false;
                }
                else
                {
                    blueLine.SetActive(false);
                    redLine.SetActive(true);
                    pressColor = true;
                }
            }
        }
        else
        {
            // Outside the warning band the steady blue line is restored.
            if (!blueLine.activeSelf)
            {
                blueLine.SetActive(true);
            }
            if (redLine.activeSelf)
            {
                redLine.SetActive(false);
            }
        }
        last_row_count = current_max_rows;
    }
    /// <summary>
    /// fingerSet starts each frame from the mouse position and is overwritten by the first touch
    /// when the second block runs. Touches at or below shoot_point_move.y are ignored in both
    /// blocks, including their Ended and Canceled phases.
    /// </summary>
    void UpdateTouch()
    {
        fingerSet.x = Input.mousePosition.x;
        fingerSet.y = Input.mousePosition.y;
        // While line touch is on and a shooter exists, any touch above the line calls
        // HandleTouchBegan every frame, whatever its phase, and updates Begin_point. isCancleTouch
        // clears once no fingers remain.
        if (Input.touchCount > 0 && isLineTouch && _shooter != null)
        {
            Touch touchP = Input.GetTouch(0);
            Finger tmp;
            tmp = new Finger();
            tmp.x = touchP.position.x;
            tmp.y = touchP.position.y;
            if (tmp.y > shoot_point_move.y)
            {
                HandleTouchBegan(tmp);
                SetPoint.Set(tmp.x, tmp.y, 0f);
                Begin_point = SetPoint;
            }
        }
        else if (Input.touchCount == 0 && isCancleTouch)
        {
            isCancleTouch = false;
        }
        // Aiming input counts only before firing and while ball_is_move is set. isFingerTouch
        // blocks input until isCanTouch is also set; that frame clears isFingerTouch and lets the
        // touch through.
        if (!_fired && ball_is_move && Input.touchCount > 0)
        {
            if (isFingerTouch && isCanTouch)
            {
                isFingerTouch = false;
            }
            else if (isFingerTouch)
            {
                return;
            }
            Touch touch = Input.GetTouch(0);
            fingerSet.x = touch.position.x;
            fingerSet.y = touch.position.y;
            if (fingerSet.y > shoot_point_move.y)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    HandleTouchBegan(fingerSet);
                    SetPoint.Set(fingerSet.x, fingerSet.y, 0f);
                    Begin_point = SetPoint;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    HandleTouchMoved(fingerSet);
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    HandleTouchEnded(fingerSet);
                }
                if (touch.phase == TouchPhase.Canceled)
                {
                    HandleTouchCanceled(fingerSet);
                }
            }
        }
    }
    /// <summary>
    /// Fires the current shooter. It counts the shot, starts its trail and sets the direction from
    /// _shootingAngle. When bounce, energy or scheme is active, it also turns the shooter into a
    /// physics body. With no shooter it returns at once.
    /// </summary>
    public void StartFire()
    {
        if (!_shooter)
        {
            return;
        }
        gamecanstar = true;
        isLineTouch = false;
        // The listed game types charge a shot through startFireTypeTwo; other types leave the
        // count alone here. A negative count is then clamped to 0.
        switch (Commondata.current_game_type)
        {
            case 2:
            case 3:
            case 4:
            case 5:
            case 7:
            case 51:
            case 52:
                startFireTypeTwo();
                break;
        }
        if (Commondata.current_bull_number < 0)
        {
            Commondata.current_bull_number = 0;
            ShootBallNumber.text = (Commondata.current_bull_number.ToString());
        }
        if (_shooter == null)
        {
            return;
        }
        _fired = true;
        _firedJudge = true;
        tuoweiEffect = ballPool.Spawn(tuowei).gameObject;
        tuoweiEffect.transform.parent = _shooter.gameObject.transform;
        tuoweiEffect.transform.position = _shooter.gameObject.transform.position;
        tuoweiEffect.SetActive(true);
        // Unit direction from the angle in degrees: 90 gives (0, 1), and 45 gives about (0.707,
        // 0.707).
        _dx = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
        _dy = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);
        // Color11 and Color12 shots lower their own item counts instead of the shot count.
        if (_shooter.type == Bubble.Type.Color11)
        {
            ChangeCleanBallNum(-1, 0);
            Singleton<GameDataManager>.Instance.setCleanNumber();
        }
        else if (_shooter.type == Bubble.Type.Color12)
        {
            ChangeClourBallNum(-1, 0);
            Singleton<GameDataManager>.Instance.setRainbowNumber();
        }
        if (_shooter)
        {
            // The shooter becomes a gravity-free dynamic body with continuous collision detection
            // and a circle of radius 18. BouncePosition records its position at launch.
            if (haveBounce || haveEnergy || haveScheme)
            {
                _shooter.gameObject.layer = G.ShooterLayer;
                if (_shooter.gameObject.GetComponent<Rigidbody2D>() == null)
                {
                    _shooter.gameObject.AddComponent<Rigidbody2D>();
                }
                Rigidbody2D shooterBody = _shooter.gameObject.GetComponent<Rigidbody2D>();
                shooterBody.isKinematic = false;
                shooterBody.gravityScale = 0f;
                shooterBody.mass = 0f;
                shooterBody.freezeRotation = true;
                shooterBody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                CircleCollider2D shooterCircleCollider2D = _shooter.gameObject.GetComponent<CircleCollider2D>();
                if (shooterCircleCollider2D == null)
                {
                    shooterCircleCollider2D = _shooter.gameObject.AddComponent<CircleCollider2D>();
                }
                shooterCircleCollider2D.radius = 18f;
                _shooter.isShooter = true;
                BouncePosition = GetShooterPosition();
            }
        }
        // A heart is spent only while costCoin is false. The flag then stays set, so later shots
        // skip this step.
        if (!costCoin)
        {
            costCoin = true;
            Singleton<GameDataManager>.Instance.AddHeartNumber(-1);
        }
        Singleton<GameDataManager>.Instance.setShootNumber();
    }
    /// <summary>
    /// Color11 to Color14 shots are free. Any other type lowers the shot count by one and updates
    /// the label.
    /// </summary>
    void startFireTypeTwo()
    {
        if (_shooter.type == Bubble.Type.Color11)
        {
            return;
        }
        if (_shooter.type == Bubble.Type.Color12)
        {
            return;
        }
        if (_shooter.type == Bubble.Type.Color13)
        {
            return;
        }
        if (_shooter.type == Bubble.Type.Color14)
        {
            return;
        }
        Commondata.current_bull_number--;
        ShootBallNumber.text = (Commondata.current_bull_number.ToString());
    }
    /// <summary>
    /// Tests whether the shooter at the given position touches a board bubble, then a moving-group
    /// bubble. On a hit it stores the bubble in collider_ball and returns true. Only 13 rows are
    /// scanned, from _grid.MaxRow down to MaxRow − 12 clamped at 0. MaxRow 20 checks rows 20 to 8,
    /// and MaxRow 5 checks 5 to 0.
    /// </summary>
    bool IsCollidingOthers(Vector3 shooterPosition, float epsilon)
    {
        int maxCheck = (_grid.MaxRow - 12) < 0 ? 0 : (_grid.MaxRow - 12);
        for (int i = _grid.MaxRow; i >= maxCheck; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble one = _grid.Get(i, j);
                if (one != null)
                {
                    Vector3 ballPosition = one.transform.position;
                    // With bounce active, types 69 to 72 deflect ordinary shooters. Coming within
                    // 0.3 sets Bounce and reports no hit; otherwise the bubble is passed over.
                    // Color11, Color13 and Color14 shooters fall through to the normal distance
                    // test for these types.
                    if (haveBounce && ((int)one.type >= 69 && (int)one.type <= 72))
                    {
                        if (_shooter.type != Bubble.Type.Color11 && _shooter.type != Bubble.Type.Color13 && _shooter.type != Bubble.Type.Color14)
                        {
                            if (IsCloseEnoughBounce(shooterPosition, ballPosition, 0.3f))
                            {
                                Bounce = true;
                                return false;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    else if (haveEnergy && _shooterEnergy && ((int)one.type >= 73 && (int)one.type <= 78))
                    {
                        // Energy types 73 to 78 are passed through only while both haveEnergy and
                        // _shooterEnergy are set.
                        continue;
                    }
                    else if (one.type == Bubble.Type.Color47 || one.type == Bubble.Type.Color48 || one.type == Bubble.Type.Color49 || one.type == Bubble.Type.Color201 || one.type == Bubble.Type.Color202 || one.type == Bubble.Type.Color203 || one.type == Bubble.Type.Color204 || one.type == Bubble.Type.Color205 || one.type == Bubble.Type.Color206 || one.type == Bubble.Type.Color207 || one.type == Bubble.Type.Color208)
                    {
                        // The listed types from Color47 and Color201 onward never count as a hit
                        // here.
                        continue;
                    }
                    if (IsCloseEnough(shooterPosition, ballPosition, epsilon))
                    {
                        collider_ball = one;
                        return true;
                    }
                }
            }
        }
        // Add type 1 scans groups from the last one added. A group is checked only if its marker
        // row + 11 exceeds _grid.MaxRow. With MaxRow 20, a group from row 10 (21) is checked and
        // one from row 9 (20) is not. A hit also sets AddCollider and indexMoveList.
        if (Commondata.current_game_addType == 1)
        {
            if (Commondata.current_game_addType == 1)
            {
                int number = moveListEdit.Count - 1;
                for (; number >= 0; number--)
                {
                    if ((moveListEdit[number] >= 0 && moveListEdit[number] + 11 > _grid.MaxRow))
                    {
                        MoveBubbleGrid moveBubbGrid = MoveControlList[number].boxGrid;
                        int MaxChe = ((moveBubbGrid.MaxRow - 12) < 0 ? 0 : (moveBubbGrid.MaxRow - 12));
                        for (int temp = moveBubbGrid.MaxRow; temp >= MaxChe; temp--)
                        {
                            for (int tempj = 0; tempj < G.movecols; tempj++)
                            {
                                Bubble one = moveBubbGrid.Get(temp, tempj);
                                if (one != null)
                                {
                                    Vector3 ballPosition = one.transform.position;
                                    if (IsCloseEnough(shooterPosition, ballPosition, epsilon))
                                    {
                                        collider_ball = one;
                                        AddCollider = true;
                                        indexMoveList = number;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (Commondata.current_game_addType == 2)
        {
            // Add type 2 scans the creator's grid the same way. A hit sets AddCollider but leaves
            // indexMoveList unchanged.
            MoveBubbleGrid moveBubbGrid = createMesh.boxGrid;
            int MaxChe = ((moveBubbGrid.MaxRow - 12) < 0 ? 0 : (moveBubbGrid.MaxRow - 12));
            for (int temp = moveBubbGrid.MaxRow; temp >= MaxChe; temp--)
            {
                for (int tempj = 0; tempj < G.movecols; tempj++)
                {
                    Bubble one = moveBubbGrid.Get(temp, tempj);
                    if (one != null)
                    {
                        Vector3 ballPosition = one.transform.position;
                        if (IsCloseEnough(shooterPosition, ballPosition, epsilon))
                        {
                            collider_ball = one;
                            AddCollider = true;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same scan as IsCollidingOthers, but every board bubble counts. There are no bounce, energy
    /// or pass-through types, and Bounce is never set.
    /// </summary>
    bool IsCollidingOthers2(Vector3 shooterPosition, float epsilon)
    {
        int maxCheck = (_grid.MaxRow - 12) < 0 ? 0 : (_grid.MaxRow - 12);
        for (int i = _grid.MaxRow; i >= maxCheck; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble one = _grid.Get(i, j);
                if (one != null)
                {
                    Vector3 ballPosition = one.transform.position;
                    if (IsCloseEnough(shooterPosition, ballPosition, epsilon))
                    {
                        collider_ball = one;
                        return true;
                    }
                }
            }
        }
        if (Commondata.current_game_addType == 1)
        {
            if (Commondata.current_game_addType == 1)
            {
                int number = moveListEdit.Count - 1;
                for (; number >= 0; number--)
                {
                    if ((moveListEdit[number] >= 0 && moveListEdit[number] + 11 > _grid.MaxRow))
                    {
                        // Reads the group grid through the MoveRotateControl on moveList[number],
                        // which LoadNextLevel also stored at the same index of MoveControlList.
                        MoveBubbleGrid moveBubbGrid = moveList[number].GetComponent<MoveRotateControl>().boxGrid;
                        int MaxChe = ((moveBubbGrid.MaxRow - 12) < 0 ? 0 : (moveBubbGrid.MaxRow - 12));
                        for (int temp = moveBubbGrid.MaxRow; temp >= MaxChe; temp--)
                        {
                            for (int tempj = 0; tempj < G.movecols; tempj++)
                            {
                                Bubble one = moveBubbGrid.Get(temp, tempj);
                                if (one != null)
                                {
                                    Vector3 ballPosition = one.transform.position;
                                    if (IsCloseEnough(shooterPosition, ballPosition, epsilon))
                                    {
                                        collider_ball = one;
                                        AddCollider = true;
                                        indexMoveList = number;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (Commondata.current_game_addType == 2)
        {
            MoveBubbleGrid moveBubbGrid = createMesh.boxGrid;
            int MaxChe = ((moveBubbGrid.MaxRow - 12) < 0 ? 0 : (moveBubbGrid.MaxRow - 12));
            for (int temp = moveBubbGrid.MaxRow; temp >= MaxChe; temp--)
            {
                for (int tempj = 0; tempj < G.movecols; tempj++)
                {
                    Bubble one = moveBubbGrid.Get(temp, tempj);
                    if (one != null)
                    {
                        Vector3 ballPosition = one.transform.position;
                        if (IsCloseEnough(shooterPosition, ballPosition, epsilon))
                        {
                            collider_ball = one;
                            AddCollider = true;
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
}
