// BubbleManager's shot core: shooter and touches, flight and parking, match and drop, score and stars, goals and level end.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public partial class BubbleManager : MonoBehaviour
{
    public enum RemoveType { ChainRemoval, UnlinkRemoval }

    // Bubbles that need an object of their own: "Ball" + code (e.g. "Ball54", "Ball98"),
    // "Ball_21_26" for the lasers and "BounceBall" for 69 to 72. Every other code is a pooled ball.
    public GameObject[] specialBallPrefabs;
    public starManager starSet;
    // Bought with the no-bubbles popup: shots for a shot-limited level, seconds for a timed one.
    public int buyBallNumber = 5;
    public int buyTimeNumber = 15;
    // Cells of row 0 that held a bubble when the level loaded (game types 2 and 3).
    private List<Index> topCells = new List<Index>();
    // Bubbles put on the board so far, the level's own and the parked shots (game types 4 and 7).
    private int placedCount;
    // Bomb (13) and splash (14) bubbles handed out by the creators, loaded as the next bubble.
    private List<Bubble.Type> giftTypes = new List<Bubble.Type>();

    #region level set-up
    // Per-level reset of the shot state, run from initData before the board is built.
    void initShotData()
    {
        haveEnergy = false;
        is_first_loader = false;
        topCells.Clear();
        giftTypes.Clear();
        if (rewardChangeScri == null && reward_change != null)
            rewardChangeScri = reward_change.GetComponent<RewardProgress>();
        if (starSet == null)
            starSet = FindObjectOfType<starManager>();
        if (starSet != null)
            starSet.Reset();
    }

    // Run once the board is built: records what the level's goal is counted against. A goal larger
    // than the board allows is lowered to what the board holds.
    void initTargetData()
    {
        int type = Commondata.current_game_type;
        ScrollBoard(true);
        placedCount = _grid.Count;
        for (int j = 0; j < G.cols; j++)
        {
            if (_grid.Get(0, j) != null)
                topCells.Add(new Index(0, j));
        }
        if (type == 2 || type == 3)
            Target_quantity = Mathf.Min(Target_quantity, topCells.Count);
        else if (type == 4 || type == 7)
            Target_quantity = Mathf.Min(Target_quantity, placedCount);
        else if (type == 5 || type == 51 || type == 52)
            Target_quantity = Mathf.Min(Target_quantity, ball_monster_list.Count);
        if (type != 1 && type != 6)
            Commondata.current_target_quliity = Target_quantity;
        // Later, as on the first load the label's own Start may not have run yet.
        if (n_change != null)
            n_change.Invoke("ChangeNumLabel", 0.5f);
        if (type == 3)
        {
            // A pet waits above each filled top cell and is saved when that cell is cleared.
            foreach (Index cell in topCells)
            {
                top_nume[cell.col].SetActive(true);
                top_nume[cell.col].transform.position = Misc.IndexToPosition(_boundRect, cell) + new Vector3(0, 2 * G.radius, 0);
            }
        }
    }

    // A scrolling board hangs from a top that keeps its lowest row in view: under show_rows rows
    // the top stays at the show_rows line, from there on the lowest row stays where UpdateUnderpressure
    // puts it. Type 6 is only placed at load; after that it presses down.
    void ScrollBoard(bool load)
    {
        if (IsRoundType() || (!load && Commondata.current_game_type == 6))
            return;
        float rows = current_max_rows >= show_rows ? current_max_rows + 2 : show_rows;
        _boundRect.top = Mathf.Sqrt(3f) * G.radius * rows + 2 * G.radius;
        if (load)
            ball_parent.transform.position = new Vector3(ball_parent.transform.position.x, _boundRect.top, ball_parent.transform.position.z);
        else
            ball_parent.transform.DOMoveY(_boundRect.top, 0.2f).SetEase(Ease.Linear);
    }
    #endregion

    #region shooter
    public Vector3 GetShooterPosition()
    {
        return shoot_point.transform.position;
    }

    public Vector3 GetNextPosition()
    {
        return bullbegin.transform.position;
    }

    bool IsRoundType()
    {
        return Commondata.current_game_type == 4 || Commondata.current_game_type == 7;
    }

    // Types 1 and 6 never spend shots; every other type stops loading when the count reaches 0.
    bool IsShotLimited()
    {
        return Commondata.current_game_type != GameType.ClassicMode_ALL && Commondata.current_game_type != 6;
    }

    static bool IsPlain(Bubble.Type t)
    {
        return (int)t >= 1 && (int)t <= 8;
    }

    // The plain colours on the board, the clusters' included once they are built.
    List<Bubble.Type> BoardColors()
    {
        List<Bubble.Type> types = _grid.GetAllUniqueTypes();
        List<CreateMesh> meshes = new List<CreateMesh>();
        if (is_first_loader && Commondata.current_game_addType == 1)
            meshes.AddRange(MoveControlList);
        else if (is_first_loader && Commondata.current_game_addType == 2)
            meshes.Add(createMesh);
        foreach (CreateMesh mesh in meshes)
        {
            foreach (Bubble.Type t in mesh.boxGrid.GetAllUniqueTypes())
            {
                if (!types.Contains(t))
                    types.Add(t);
            }
        }
        return types;
    }

    Bubble.Type GetBoardColor()
    {
        List<Bubble.Type> types = BoardColors();
        return types.Count > 0 ? Bubble.GetRandomColorFromList(types) : Bubble.GetRandomColor();
    }

    Sprite GetBubbleSprite(Bubble.Type t)
    {
        switch (t)
        {
            case Bubble.Type.Color1: return _bubble_1;
            case Bubble.Type.Color2: return _bubble_2;
            case Bubble.Type.Color3: return _bubble_3;
            case Bubble.Type.Color4: return _bubble_4;
            case Bubble.Type.Color5: return _bubble_5;
            case Bubble.Type.Color6: return _bubble_6;
            case Bubble.Type.Color7: return _bubble_7;
            case Bubble.Type.Color8: return _bubble_8;
            case Bubble.Type.Color11: return _bubble_11;
            case Bubble.Type.Color12: return _bubble_12;
            case Bubble.Type.Color13: return _bubble_13;
            case Bubble.Type.Color14: return _bubble_14;
            case Bubble.Type.Color31: return _bubble_31;
            case Bubble.Type.Color33: return _bubble_33;
            case Bubble.Type.Color34: return _bubble_34;
            case Bubble.Type.Color35: return _bubble_35;
            case Bubble.Type.Color36: return _bubble_36;
            case Bubble.Type.Color37: return _bubble_37;
            case Bubble.Type.Color38: return _bubble_38;
            case Bubble.Type.Color41: return _bubble_41;
            case Bubble.Type.Color42: return _bubble_42;
            case Bubble.Type.Color43: return _bubble_43;
            case Bubble.Type.Color44: return _bubble_44;
            case Bubble.Type.Color45: return _bubble_45;
            case Bubble.Type.Color49: return _bubble_49;
            case Bubble.Type.Color51: return _bubble_51;
            case Bubble.Type.Color52: return _bubble_52;
            case Bubble.Type.Color57: return _bubble_57;
            case Bubble.Type.Color58: return _bubble_58;
            case Bubble.Type.Color70: return _bubble_70;
            case Bubble.Type.Color72: return _bubble_72;
            case Bubble.Type.Color73: return _bubble_73;
            case Bubble.Type.Color75: return _bubble_75;
            case Bubble.Type.Color76: return _bubble_76;
            case Bubble.Type.Color78: return _bubble_78;
            case Bubble.Type.Color97: return _bubble_97;
            case Bubble.Type.Color99: return _bubble_99;
            default: return null;
        }
    }

    // Sets the type, its sprite and its hit count (38 takes two hits). A pooled ball always takes
    // the sprite, even none, so it shows nothing of its last use; an own prefab keeps its own.
    void SetBubbleType(Bubble one, Bubble.Type t)
    {
        one.type = t;
        one.current_level = t == Bubble.Type.Color38 ? 2 : 1;
        Sprite sprite = GetBubbleSprite(t);
        SpriteRenderer render = one.GetComponent<SpriteRenderer>();
        if (render != null && (sprite != null || one.gameObject.tag == "poolBall"))
            render.sprite = sprite;
    }

    GameObject GetSpecialPrefab(Bubble.Type t)
    {
        int code = (int)t;
        string prefabName = "Ball" + code;
        if (code >= 21 && code <= 26)
            prefabName = "Ball_21_26";
        else if (code >= 69 && code <= 72)
            prefabName = "BounceBall";
        if (specialBallPrefabs != null)
        {
            foreach (GameObject prefab in specialBallPrefabs)
            {
                if (prefab != null && prefab.name == prefabName)
                    return prefab;
            }
        }
        return null;
    }

    // None gives a colour still on the board (any colour when it is empty). A level holding
    // scheme (61-68), bounce (69-72) or energy (73-78) bubbles switches StartFire to physics shots.
    public Bubble GetOneBubbleAtPosition(Vector3 position, Bubble.Type type = Bubble.Type.None)
    {
        if (type == Bubble.Type.None)
            type = GetBoardColor();
        GameObject prefab = GetSpecialPrefab(type);
        GameObject obj = prefab != null ? Instantiate(prefab) : ballPool.Spawn(ball).gameObject;
        obj.transform.position = position;
        obj.transform.rotation = Quaternion.identity;
        Bubble one = obj.GetComponent<Bubble>();
        SetBubbleType(one, type);
        int code = (int)type;
        if (code >= 61 && code <= 68)
            haveScheme = true;
        else if (code >= 69 && code <= 72)
            haveBounce = true;
        else if (code >= 73 && code <= 78)
            haveEnergy = true;
        return one;
    }

    // The next bubble travels up to the shooter along bullpath's path and a new next is made.
    // Nothing is loaded once a shot-limited level has no shots left, and no next while only one
    // shot is left. Also clears the flags of the last shot so the next one can be aimed and fired.
    public void LoadShooterBubble()
    {
        _fired = false;
        _firedJudge = false;
        AddCollider = false;
        _shooterEnergy = false;
        ball_is_move = true;
        if (_shooter != null)
            return;
        bool limited = IsShotLimited();
        if (limited && Commondata.current_bull_number <= 0)
            return;
        if (_next != null)
        {
            _shooter = _next;
            _next = null;
            bull_path.move(_shooter.gameObject, 1);
            // A colour picked earlier may have left the board since.
            List<Bubble.Type> types = BoardColors();
            if (IsPlain(_shooter.type) && types.Count > 0 && !types.Contains(_shooter.type))
                SetBubbleType(_shooter, Bubble.GetRandomColorFromList(types));
        }
        else
        {
            _shooter = GetOneBubbleAtPosition(GetShooterPosition(), Bubble.Type.None);
        }
        if (!limited || Commondata.current_bull_number >= 2)
        {
            Bubble.Type t = Bubble.Type.None;
            if (giftTypes.Count > 0)
            {
                t = giftTypes[0];
                giftTypes.RemoveAt(0);
            }
            _next = GetOneBubbleAtPosition(GetNextPosition(), t);
        }
    }

    public void ExchangeBull()
    {
        if (_shooter == null || _next == null)
            return;
        Bubble one = _shooter;
        _shooter = _next;
        _next = one;
        bull_path.move(_shooter.gameObject, 1);
        bull_path.move(_next.gameObject, 2);
        Singleton<AudioManager>.Instance.PlaySound(exchange);
        Singleton<GameDataManager>.Instance.setExchangeNumber();
    }

    // Tag 11 turns the shooter into the clean bubble, 12 into the rainbow; with no shooter left
    // one is made, as these shots are free.
    public void ExchangeShootBull(int tag)
    {
        Bubble.Type t = tag == 11 ? Bubble.Type.Color11 : Bubble.Type.Color12;
        if (_shooter == null)
            _shooter = GetOneBubbleAtPosition(GetShooterPosition(), t);
        else
            SetBubbleType(_shooter, t);
        Singleton<AudioManager>.Instance.PlaySound(tag == 11 ? cleanball : clourball);
        createEffect(tag == 11 ? G.effect_AppearProps1 : G.effect_AppearProps2, GetShooterPosition());
    }
    #endregion

    #region touches
    void HandleTouchBegan(Finger f)
    {
        if (_shooter == null || _fired)
            return;
        initLineArray();
        ResetLineArrayPoint(f);
        for (int i = 0; i < linearray_render.Count; i++)
        {
            linearray_render[i].enabled = true;
        }
    }

    void HandleTouchMoved(Finger f)
    {
        HandleTouchBegan(f);
    }

    // Release fires. In Unity the shoot animation's event calls Sprite_Animation.Shoot_left,
    // Shoot_middle or Shoot_right, which run StartFire; no code here plays that Animator, so the
    // event method for the aim's side is called directly.
    void HandleTouchEnded(Finger f)
    {
        if (_shooter == null || _fired || ball_is_fire)
            return;
        // A shooter still on its way up from the next place is put at the cannon.
        _shooter.transform.DOKill(true);
        ResetLineArrayPoint(f);
        HandleTouchCanceled(f);
        ball_is_fire = true;
        if (_shootingAngle > 100f)
            sprite_animation.Shoot_left();
        else if (_shootingAngle < 80f)
            sprite_animation.Shoot_right();
        else
            sprite_animation.Shoot_middle();
    }

    void HandleTouchCanceled(Finger f)
    {
        if (linearray.Count > 0)
            ClearLingArrayPoint();
    }
    #endregion

    #region flight and parking
    public bool IsCloseEnough(Vector3 a, Vector3 b, float epsilon)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        float d = 2 * G.radius * epsilon;
        return dx * dx + dy * dy <= d * d;
    }

    bool IsCloseEnoughBounce(Vector3 a, Vector3 b, float epsilon)
    {
        return IsCloseEnough(a, b, epsilon);
    }

    // Odd rows are shifted right and hold one cell less; a cluster's grid is G.moverows by G.movecols.
    bool InGrid(Index i, MoveBubbleGrid grid = null)
    {
        if (grid != null && grid != _grid)
            return i.row >= 0 && i.row < G.moverows && i.col >= 0 && i.col < G.movecols;
        return i.row >= 0 && i.row < G.rows && i.col >= 0 && i.col < G.cols - i.row % 2;
    }

    // Board position of a world point: types 4 and 7 undo the turn and shift of "-Meshes", whose
    // pivot is cell (4, 5).
    Vector3 GridPosition(Vector3 world)
    {
        if (!IsRoundType())
            return world;
        return Misc.IndexToPosition(_boundRect, new Index(4, 5)) + Quaternion.Inverse(_Meshes.transform.rotation) * (world - _Meshes.transform.position);
    }

    Vector3 CellPosition(Index index)
    {
        Vector3 p = Misc.IndexToPosition(_boundRect, index);
        if (!IsRoundType())
            return p;
        return _Meshes.transform.position + _Meshes.transform.rotation * (p - Misc.IndexToPosition(_boundRect, new Index(4, 5)));
    }

    // A cell is taken by a board bubble or, in the monster types, by a monster (kept off the grid).
    bool IsCellTaken(Index index)
    {
        if (_grid.Get(index) != null)
            return true;
        foreach (Bubble m in ball_monster_list)
        {
            if (m != null && Misc.PositionToIndex(_boundRect, m.transform.position).Equals(index))
                return true;
        }
        return false;
    }

    // Where a stopped shot settles: the free cell beside the bubble it touched (at the top, beside
    // the cell it reached) nearest to it. Returns false when all of them are taken.
    bool PickGridCell(ref float x, ref float y)
    {
        Vector3 p = GridPosition(new Vector3(x, y, 0));
        Index near = collider_ball != null ? new Index(collider_ball.row, collider_ball.col) : Misc.PositionToIndex(_boundRect, p);
        List<Index> cells = Misc.GetNeighbours(near);
        cells.Add(near);
        float best = float.MaxValue;
        foreach (Index c in cells)
        {
            if (!InGrid(c) || IsCellTaken(c))
                continue;
            float d = (Misc.IndexToPosition(_boundRect, c) - p).sqrMagnitude;
            if (d < best)
            {
                best = d;
                Vector3 w = CellPosition(c);
                x = w.x;
                y = w.y;
            }
        }
        return best < float.MaxValue;
    }

    // One step of the shot: reflect off the side walls, turn off a bounce bubble, stop on touching
    // a bubble or at the top, in the free cell beside it (not one held by a pass-through bubble or a
    // monster). A shot sent down past the shooter, or on a round board one that touches nothing, is lost.
    ParkingStateInfo IsFinalParkingIndex(float speed, float epsilon, float x, float y, float dx, float dy, bool sound)
    {
        float nx = x + dx * speed;
        float ny = y + dy * speed;
        float left = _boundRect.left + G.radius;
        float right = _boundRect.right - G.radius;
        if ((nx < left && dx < 0) || (nx > right && dx > 0))
        {
            float wall = dx < 0 ? left : right;
            nx = 2 * wall - nx;
            dx = -dx;
            if (sound)
                Singleton<AudioManager>.Instance.PlaySound(reboundClip);
        }
        Vector3 pos = new Vector3(nx, ny, 0);
        collider_ball = null;
        Bounce = false;
        bool hit = IsCollidingOthers(pos, epsilon);
        if (Bounce)
        {
            // Turned about the line from the bounce bubble to where the shot came from, and set
            // back there, as a step of 22 may already have crossed the bubble's centre.
            Vector2 n = new Vector2(x, y) - (Vector2)NearestBounceBubble(pos).transform.position;
            Vector2 d = new Vector2(dx, dy);
            if (Vector2.Dot(d, n) < 0)
            {
                d = Vector2.Reflect(d, n.normalized);
                dx = d.x;
                dy = d.y;
                if (sound)
                    Singleton<AudioManager>.Instance.PlaySound(reboundClip);
            }
            return new ParkingStateInfo(false, x, y, dx, dy);
        }
        if (!hit && ny >= _boundRect.top - G.radius && !IsRoundType())
        {
            ny = _boundRect.top - G.radius;
            hit = true;
        }
        if (!hit)
        {
            if (ny < GetShooterPosition().y - 4 * G.radius || ny >= _boundRect.top - G.radius)
            {
                LoseShot();
                return new ParkingStateInfo(false, x, y, dx, dy);
            }
            return new ParkingStateInfo(false, nx, ny, dx, dy);
        }
        if (AddCollider)
        {
            if (PickClusterCell(pos))
                return new ParkingStateInfo(true, nx, ny, dx, dy);
            AddCollider = false;
            return new ParkingStateInfo(false, nx, ny, dx, dy);
        }
        if (!PickGridCell(ref nx, ref ny))
            return new ParkingStateInfo(false, nx, ny, dx, dy);
        return new ParkingStateInfo(true, nx, ny, dx, dy);
    }

    Bubble NearestBounceBubble(Vector3 pos)
    {
        Bubble best = null;
        float bestDist = float.MaxValue;
        for (int i = _grid.MaxRow; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble one = _grid.Get(i, j);
                if (one == null || (int)one.type < 69 || (int)one.type > 72)
                    continue;
                float d = (one.transform.position - pos).sqrMagnitude;
                if (d < bestDist)
                {
                    bestDist = d;
                    best = one;
                }
            }
        }
        return best;
    }

    // For a hit on a moving cluster: the free cell beside the hit bubble nearest to the shot
    // becomes the shooter's row and col in that cluster.
    bool PickClusterCell(Vector3 pos)
    {
        CreateMesh mesh = Commondata.current_game_addType == 1 ? MoveControlList[indexMoveList] : createMesh;
        float best = float.MaxValue;
        foreach (Index i in Misc.GetNeighbours(new Index(collider_ball.row, collider_ball.col)))
        {
            if (i.row < 0 || i.row >= G.moverows || i.col < 0 || i.col >= G.movecols || mesh.boxGrid.Get(i) != null)
                continue;
            float d = (mesh.GetSquare(i.row, i.col).transform.position - pos).sqrMagnitude;
            if (d < best)
            {
                best = d;
                _shooter.row = i.row;
                _shooter.col = i.col;
            }
        }
        return best < float.MaxValue;
    }

    void DespawnTrail()
    {
        if (tuoweiEffect)
        {
            ballPool.Despawn(tuoweiEffect.transform, ballPool.transform);
            tuoweiEffect = null;
        }
    }

    // A shot that left the play area pops, breaks the combo and the next bubble is loaded.
    void LoseShot()
    {
        DespawnTrail();
        _shooter.BeginRemove(0f, boom0);
        _shooter = null;
        Commondata.Combo_number = 0;
        if (rewardChangeScri != null)
            rewardChangeScri.setValue(0);
        LoadShooterBubble();
    }

    // Clears what the shot left on: the aim dots.
    void RemoveHitEffect()
    {
        if (linearray.Count > 0)
            ClearLingArrayPoint();
    }

    // Snaps the shot into its cell and resolves it: pops, drops, score and combo, the creators'
    // charge, the turn of a round board, the shake; then loads the next shooter.
    void ParkBubble(Vector3 position)
    {
        Bubble shot = _shooter;
        _shooter = null;
        DespawnTrail();
        RemoveHitEffect();
        Index index = Misc.PositionToIndex(_boundRect, GridPosition(position));
        Index hit = collider_ball != null ? new Index(collider_ball.row, collider_ball.col) : index;
        shot.isShooter = false;
        shot.isCollision = false;
        shot.gameObject.layer = G.DefaultLayer;
        // The physics a bounce, energy or scheme shot was given goes, as the board's own bubbles have none.
        Rigidbody2D body = shot.GetComponent<Rigidbody2D>();
        if (body)
            Destroy(body);
        CircleCollider2D circle = shot.GetComponent<CircleCollider2D>();
        if (circle)
            Destroy(circle);
        shot.transform.position = CellPosition(index);
        shot.transform.parent = IsRoundType() ? Meshes.transform : ball_parent.transform;
        _grid.Set(index, shot);
        placedCount++;
        int popped = ResolveShot(shot, index);
        if (popped > 0)
        {
            Commondata.Combo_number++;
            ChangeFraction(popped * (int)G.destroy_fraction[Mathf.Min(Commondata.Combo_number - 1, 9)]);
            if (Commondata.Combo_number >= 2)
                Singleton<GameDataManager>.Instance.setBatterNumber();
        }
        else
        {
            Commondata.Combo_number = 0;
        }
        if (rewardChangeScri != null)
            rewardChangeScri.setValue(Commondata.Combo_number);
        HitIndex = hit;
        HitSplashIndex = hit;
        foreach (CreateBombControl bomb in ball_98_list)
        {
            if (bomb)
                bomb.HitCreate(HitIndex);
        }
        foreach (CreateSplashControl splash in ball_210_list)
        {
            if (splash)
                splash.HitCreate(HitSplashIndex);
        }
        if (IsRoundType())
            _Meshes.GetComponent<RoundedLevel>().Rotate(position - new Vector3(_dx, _dy, 0) * 100f, position, _boundRect, _grid);
        if (_grid.Get(index) == shot)
            _grid.BullShake(index, _boundRect);
        if (Commondata.current_game_addType == 0)
            current_max_rows = Mathf.Max(_grid.MaxRow, 0);
        ScrollBoard(false);
        LoadShooterBubble();
    }

    // The parked shot pops what it removes (ShotRemoval), then the unattached bubbles and monsters
    // drop. Returns the number popped.
    int ResolveShot(Bubble shot, Index index)
    {
        List<Index> remove = ShotRemoval(_grid, shot, index);
        if (remove.Count > 0)
        {
            Singleton<AudioManager>.Instance.PlaySound(destroyGroupClip);
            RemoveBubbles(remove, RemoveType.ChainRemoval);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlaySound(stickClip);
        }
        OnUnlink();
        return remove.Count;
    }

    // What a shot at index removes from grid, the board or a cluster it docked in: clean (11) the
    // row it hit, rainbow (12) takes the touched colour, bomb (13) the ring around it, splash (14)
    // two rings, a plain colour its group of 3 or more. 37/38 touched or beside a removed bubble
    // lose a hit.
    public List<Index> ShotRemoval(MoveBubbleGrid grid, Bubble shot, Index index)
    {
        Index hit = collider_ball != null ? new Index(collider_ball.row, collider_ball.col) : index;
        List<Index> remove = new List<Index>();
        Bubble.Type t = shot.type;
        if (t == Bubble.Type.Color12)
        {
            Bubble.Type c = TouchedColor(grid, index);
            if (c != Bubble.Type.None)
            {
                SetBubbleType(shot, c);
                t = c;
                Singleton<AudioManager>.Instance.PlaySound(boom_color);
                createEffect(G.effect_changeColorBull, shot.transform.position);
            }
            else
            {
                remove.Add(index);
            }
        }
        if (t == Bubble.Type.Color11)
        {
            for (int j = 0; j < G.cols; j++)
            {
                if (grid.Get(hit.row, j) != null)
                    remove.Add(new Index(hit.row, j));
            }
            if (!remove.Contains(index))
                remove.Add(index);
            Singleton<AudioManager>.Instance.PlaySound(boom_clean);
            createEffect(G.getlineboom, grid == _grid ? Misc.IndexToPosition(_boundRect, hit) : grid.GetComponent<CreateMesh>().GetSquare(hit.row, hit.col).transform.position);
        }
        else if (t == Bubble.Type.Color13 || t == Bubble.Type.Color14)
        {
            remove = Around(grid, index, t == Bubble.Type.Color13 ? 1 : 2);
            Singleton<AudioManager>.Instance.PlaySound(boom_blast);
        }
        else if (IsPlain(t))
        {
            List<Index> chain = FindChain(grid, index, t);
            if (chain.Count >= 3)
                remove = chain;
        }
        HitHardBubbles(grid, remove, hit);
        return remove;
    }

    Bubble.Type TouchedColor(MoveBubbleGrid grid, Index index)
    {
        if (collider_ball != null && IsPlain(collider_ball.type))
            return collider_ball.type;
        foreach (Index n in Misc.GetNeighbours(index))
        {
            if (InGrid(n, grid) && grid.Get(n) != null && IsPlain(grid.Get(n).type))
                return grid.Get(n).type;
        }
        return Bubble.Type.None;
    }

    // The group of cells of type t joined to start.
    List<Index> FindChain(MoveBubbleGrid grid, Index start, Bubble.Type t)
    {
        List<Index> chain = new List<Index> { start };
        for (int i = 0; i < chain.Count; i++)
        {
            foreach (Index n in Misc.GetNeighbours(chain[i]))
            {
                if (InGrid(n, grid) && !chain.Contains(n) && grid.Get(n) != null && grid.Get(n).type == t)
                    chain.Add(n);
            }
        }
        return chain;
    }

    // The filled cells within rings steps of center, center included.
    List<Index> Around(MoveBubbleGrid grid, Index center, int rings)
    {
        List<Index> area = new List<Index> { center };
        int start = 0;
        for (int k = 0; k < rings; k++)
        {
            int end = area.Count;
            for (int i = start; i < end; i++)
            {
                foreach (Index n in Misc.GetNeighbours(area[i]))
                {
                    if (InGrid(n, grid) && !area.Contains(n))
                        area.Add(n);
                }
            }
            start = end;
        }
        return area.FindAll(i => grid.Get(i) != null);
    }

    // Each 37/38 touched by the shot or beside a removed cell loses one hit (once per shot); at
    // none left it joins the removal, otherwise 38 shows its cracked sprite.
    void HitHardBubbles(MoveBubbleGrid grid, List<Index> remove, Index hit)
    {
        List<Index> cells = new List<Index> { hit };
        foreach (Index i in remove)
            cells.AddRange(Misc.GetNeighbours(i));
        List<Bubble> done = new List<Bubble>();
        foreach (Index i in cells)
        {
            Bubble b = InGrid(i, grid) ? grid.Get(i) : null;
            if (b == null || done.Contains(b) || remove.Contains(i) || (b.type != Bubble.Type.Color37 && b.type != Bubble.Type.Color38))
                continue;
            done.Add(b);
            b.current_level--;
            Singleton<AudioManager>.Instance.PlaySound(bubble_hit3);
            if (b.current_level <= 0)
                remove.Add(i);
            else
                b.GetComponent<SpriteRenderer>().sprite = _bubble_38_0;
        }
    }
    #endregion

    #region popping and dropping
    // Cells not joined through neighbours to any of roots.
    List<Index> GetUnlinkedFrom(List<Index> roots)
    {
        int maxRow = _grid.MaxRow;
        for (int i = 0; i <= maxRow; i++)
            for (int j = 0; j < G.cols; j++)
                _visited[i, j] = false;
        List<Index> linked = new List<Index>();
        foreach (Index r in roots)
        {
            if (InGrid(r) && _grid.Get(r) != null && !_visited[r.row, r.col])
            {
                _visited[r.row, r.col] = true;
                linked.Add(r);
            }
        }
        for (int k = 0; k < linked.Count; k++)
        {
            foreach (Index n in Misc.GetNeighbours(linked[k]))
            {
                if (InGrid(n) && !_visited[n.row, n.col] && _grid.Get(n) != null)
                {
                    _visited[n.row, n.col] = true;
                    linked.Add(n);
                }
            }
        }
        List<Index> unlinked = new List<Index>();
        for (int i = 0; i <= maxRow; i++)
            for (int j = 0; j < G.cols; j++)
                if (_grid.Get(i, j) != null && !_visited[i, j])
                    unlinked.Add(new Index(i, j));
        return unlinked;
    }

    // Scrolling boards hang from row 0.
    List<Index> GetUnlinked()
    {
        List<Index> roots = new List<Index>();
        for (int j = 0; j < G.cols; j++)
            roots.Add(new Index(0, j));
        return GetUnlinkedFrom(roots);
    }

    // Round boards (types 4 and 7) hold to the core at cell (4, 5): that cell and the six around it.
    public List<Index> GetUnlinkedRotate()
    {
        Index center = new Index(4, 5);
        List<Index> roots = Misc.GetNeighbours(center);
        roots.Add(center);
        return GetUnlinkedFrom(roots);
    }

    // Chain removal pops each bubble (lasers through RemoveLaser); unlink removal lets it fall,
    // and BubbleDestroy scores it when it lands.
    public void RemoveBubbles(List<Index> list, RemoveType type)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Bubble b = _grid.Get(list[i]);
            if (b == null)
                continue;
            _grid.Remove(list[i]);
            if (type == RemoveType.ChainRemoval)
            {
                if (b.type >= Bubble.Type.Laser1 && b.type <= Bubble.Type.Laser6)
                    RemoveLaser(b, list[i].row, list[i].col, true);
                else
                    b.BeginRemove(0.03f * i, boom0);
            }
            else
            {
                b.transform.DOKill(false);
                b.transform.parent = null;
                b.gameObject.AddComponent<FallEffect>();
            }
        }
    }

    // Drops what no longer hangs on: board bubbles, then monsters with no bubble beside them
    // (row 0 holds them too). A dropped monster counts toward the goal at once; isRanged keeps the
    // monster catcher from counting it again.
    public void OnUnlink()
    {
        RemoveBubbles(IsRoundType() ? GetUnlinkedRotate() : GetUnlinked(), RemoveType.UnlinkRemoval);
        for (int i = ball_monster_list.Count - 1; i >= 0; i--)
        {
            Bubble m = ball_monster_list[i];
            if (m == null || IsMonsterHeld(m))
                continue;
            ball_monster_list.RemoveAt(i);
            m.isRanged = true;
            setTargetCurNum(1);
            Singleton<AudioManager>.Instance.PlaySound(dropMonster);
            m.transform.DOKill(false);
            m.transform.parent = null;
            m.gameObject.AddComponent<FallEffect>();
        }
    }

    bool IsMonsterHeld(Bubble m)
    {
        Index at = Misc.PositionToIndex(_boundRect, m.transform.position);
        if (at.row == 0)
            return true;
        foreach (Index n in Misc.GetNeighbours(at))
        {
            if (InGrid(n) && _grid.Get(n) != null)
                return true;
        }
        return false;
    }

    public void RemoveLaser(Bubble laser, int row, int col, bool effect)
    {
        if (_grid.Get(row, col) == laser)
            _grid.Remove(row, col);
        if (effect)
        {
            Singleton<AudioManager>.Instance.PlaySound(lightSound);
            createEffect(G.effect_Lightning, laser.transform.position);
        }
        Destroy(laser.gameObject);
    }

    public void AddBullBoomEffect(Bubble.Type type, Vector3 position)
    {
        int index = G.effect_boom2;
        if (type == Bubble.Type.Color11)
            index = G.getCleanboom;
        else if (type == Bubble.Type.Color12)
            index = G.getColorboom;
        else if (type == Bubble.Type.Color13 || type == Bubble.Type.Color14)
            index = G.getsmallboom;
        else if (type == Bubble.Type.Color37 || type == Bubble.Type.Color38)
            index = G.effect_binboom;
        else if (type == Bubble.Type.Color30)
            index = G.effect_ball_30;
        else if (type == Bubble.Type.Color98)
            index = G.effect_ball_98;
        createEffect(index, position);
    }

    // Indices 0-30 are ParticleExamples; G.effect_ball_30 (31) and G.effect_ball_98 (32) have
    // fields of their own. CheckForDeletedParticles removes the copy later.
    public void createEffect(int index, Vector3 position)
    {
        GameObject prefab;
        if (index == G.effect_ball_30)
            prefab = effect_ball_30;
        else if (index == G.effect_ball_98)
            prefab = effect_ball_98;
        else
            prefab = ParticleExamples[index];
        if (prefab == null)
            return;
        onScreenParticles.Add(Instantiate(prefab, position, prefab.transform.rotation));
    }

    // Every second, the effects made before the last tick are destroyed, so each lives 1 to 2 s.
    IEnumerator CheckForDeletedParticles()
    {
        while (true)
        {
            List<GameObject> old = new List<GameObject>(onScreenParticles);
            yield return effectSeconds;
            foreach (GameObject one in old)
            {
                onScreenParticles.Remove(one);
                if (one)
                    Destroy(one);
            }
        }
    }

    // After the board has settled, its bubbles are put back on the default layer.
    IEnumerator resetLayer(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = _grid.MaxRow; i >= 0; i--)
        {
            for (int j = 0; j < G.cols; j++)
            {
                Bubble one = _grid.Get(i, j);
                if (one != null)
                    one.gameObject.layer = G.DefaultLayer;
            }
        }
    }

    // The bomb creator hands out three bomb bubbles (13), loaded in turn as the next bubble.
    public void GiveBombBubble(Vector3 up, Vector3 left, Vector3 right)
    {
        foreach (Vector3 p in new Vector3[] { up, left, right })
        {
            createEffect(G.effect_ball_98, p);
            giftTypes.Add(Bubble.Type.Color13);
        }
        Singleton<AudioManager>.Instance.PlaySound(getballeffect);
    }

    // The splash creator hands out one splash bubble (14).
    public void GiveSplashBubble(Vector3 position)
    {
        createEffect(G.effect_Swirl, position);
        giftTypes.Add(Bubble.Type.Color14);
        Singleton<AudioManager>.Instance.PlaySound(getballeffect);
    }
    #endregion

    #region score and goal
    // Adds to the score and hands out every star it has reached.
    public void ChangeFraction(int number)
    {
        Commondata.current_Fraction += number;
        levelScore.text = Commondata.current_Fraction.ToString();
        if (p_change != null)
            p_change.ChangeProgressBar();
        if (starSet != null)
            starSet.GiveStar();
    }

    public int getTargetCurNum()
    {
        return Target_current_number;
    }

    public void setTargetCurNum(int number)
    {
        Target_current_number += number;
        if (n_change != null)
            n_change.ChangeNumLabel();
    }

    // Counts the goal from the board: types 2 and 3 the top cells cleared (3 saves the pet over
    // each), types 4 and 7 the bubbles gone from the board. Monsters (5, 51, 52) count as they drop.
    void UpdateTarget()
    {
        int type = Commondata.current_game_type;
        int n = Target_current_number;
        if (type == 2 || type == 3)
        {
            for (int i = topCells.Count - 1; i >= 0; i--)
            {
                if (_grid.Get(topCells[i]) != null)
                    continue;
                if (type == 3)
                    SavePet(top_nume[topCells[i].col]);
                topCells.RemoveAt(i);
                n++;
            }
        }
        else if (type == 4 || type == 7)
        {
            n = placedCount - _grid.Count;
        }
        if (n != Target_current_number)
        {
            Target_current_number = n;
            if (n_change != null)
                n_change.ChangeNumLabel();
        }
    }

    void SavePet(GameObject pet)
    {
        Singleton<AudioManager>.Instance.PlaySound(savedog);
        if (SavaAnimationEndPos != null)
            pet.transform.DOMove(SavaAnimationEndPos.position, 1f).OnComplete(() => pet.SetActive(false));
        else
            pet.SetActive(false);
    }

    // Types 1 and 6 are won by clearing every plain bubble; 4 and 7 by removing the goal count or
    // clearing them; 2, 3, 5, 51 and 52 by the goal count.
    bool IsGoalReached()
    {
        int type = Commondata.current_game_type;
        if (type == 1 || type == 6)
            return _grid.GetAllUniqueTypes().Count == 0;
        if (type == 4 || type == 7)
            return Target_current_number >= Target_quantity || _grid.GetAllUniqueTypes().Count == 0;
        return Target_current_number >= Target_quantity;
    }

    // Timed levels (type 1): dt is added to the time played before the check.
    public void WinOrLose(float dt)
    {
        Target_current_time += dt;
        Commondata.current_game_time = (int)Target_current_time;
        WinOrLose();
    }

    // Judged between shots. A reached goal wins; time up (type 1) or, in shot-limited types, no
    // shot left for a second opens the no-bubbles popup. Type 6 is lost by UpdateUnderpressure.
    public void WinOrLose()
    {
        if (_fired)
            return;
        UpdateTarget();
        if (IsGoalReached())
        {
            StartCoroutine(WinGame());
            return;
        }
        if (Commondata.current_game_type == GameType.ClassicMode_ALL)
        {
            if (Target_current_time >= Commondata.current_target_quliity)
            {
                Singleton<AudioManager>.Instance.PlaySound(timeover);
                OpenNoBubbles(false);
            }
            return;
        }
        if (!IsShotLimited() || Commondata.current_bull_number > 0 || _shooter != null)
        {
            type_5_wait_time = 0;
            return;
        }
        if (type_5_wait_time <= 0)
        {
            type_5_wait_time = Time.time;
        }
        else if (Time.time - type_5_wait_time >= 1f)
        {
            type_5_wait_time = 0;
            OpenNoBubbles(true);
        }
    }

    void OpenNoBubbles(bool noBubble)
    {
        Commondata.game_is_pause = true;
        GameObject panel = Singleton<GameDataManager>.Instance.SpawnPanel("NoBubblesPopup");
        panel.GetComponent<UINoBubbles>().IsNoBubble = noBubble;
    }

    // Input stops at once; a second later, when the last dropped bubbles have scored, the stars
    // (at least one) and the coin reward are set for the map, the cleared level is saved and the win popup opens.
    IEnumerator WinGame()
    {
        iswinorlose = true;
        Commondata.game_is_end = true;
        Singleton<AudioManager>.Instance.PlaySound(win);
        yield return new WaitForSeconds(1f);
        float score = Commondata.current_Fraction;
        float max = Commondata.max_Fraction;
        int star = score >= max ? 3 : (score >= max * 2 / 3 ? 2 : 1);
        Commondata.current_game_star = star;
        Commondata.current_level_add_coin = Singleton<GameDataManager>.Instance.getCanAddCoin(star, Singleton<GameDataManager>.Instance.getLevelStar(Commondata.level_number));
        Commondata.game_win_or_lose = true;
        if (Commondata.level_number > Singleton<GameDataManager>.Instance.getLevelNumber())
            Singleton<GameDataManager>.Instance.setLevelNumber(Commondata.level_number);
        Commondata.UI_win_isvisble = true;
        Commondata.dogcan_move = true;
        sprite_animation.Shoot_win();
        Singleton<GameDataManager>.Instance.SpawnPanel("WinPopup");
    }

    // Giving up (or the press-down reaching the line) ends the level as lost.
    public void CancerPlayBuy()
    {
        iswinorlose = true;
        Commondata.game_is_end = true;
        Commondata.game_win_or_lose = false;
        sprite_animation.Shoot_faild();
        Singleton<GameDataManager>.Instance.SpawnPanel("FailedPopup");
    }

    public void resetbuyBallData()
    {
        Commondata.current_bull_number += buyBallNumber;
        ShootBallNumber.text = Commondata.current_bull_number.ToString();
        type_5_wait_time = 0;
        if (_shooter == null)
            LoadShooterBubble();
        else if (_next == null)
            _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.None);
    }

    public void resetbuyTimeData()
    {
        Target_current_time = Mathf.Max(0f, Commondata.current_target_quliity - buyTimeNumber);
        Commondata.current_game_time = (int)Target_current_time;
    }

    // Changes the clean-bubble stock by number and the coins by coin (negative spends), and saves.
    public void ChangeCleanBallNum(int number, int coin)
    {
        Commondata.current_cleanbull_num = Mathf.Max(0, Singleton<GameDataManager>.Instance.getNumCleanBull() + number);
        if (coin != 0)
            Singleton<GameDataManager>.Instance.AddCoinNumber(coin);
        Singleton<GameDataManager>.Instance.setCleanBall(Commondata.current_cleanbull_num);
        if (p_clean != null)
            p_clean.ChangeTextnum();
    }

    public void ChangeClourBallNum(int number, int coin)
    {
        Commondata.current_clourbull_num = Mathf.Max(0, Singleton<GameDataManager>.Instance.getNumClourBull() + number);
        if (coin != 0)
            Singleton<GameDataManager>.Instance.AddCoinNumber(coin);
        Singleton<GameDataManager>.Instance.setClourBall(Commondata.current_clourbull_num);
        if (p_clour != null)
            p_clour.ChangeTextnum();
    }
    #endregion
}
