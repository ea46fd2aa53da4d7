/*
 * Runs a bubble-shooter level as one MonoBehaviour. Start looks up the grid, the ball pool and the
 * scene panels, builds the particle table and loads the level. FixedUpdate then moves a fired
 * shooter each physics step until IsFinalParkingIndex reports a final spot, where the shooter is
 * handed to ParkBubble or placed into a mesh or moving container. In game type 6 it also pushes
 * the ball parent downward. Update checks win or loss about every 0.1 seconds and routes touch
 * input, and these steps share the _fired, _shooter, _dx/_dy and Commondata static flags. The
 * aiming-line dots and the eleven top objects are built once and reused across levels.
 */
using DG.Tweening;
using Facebook.Unity;
using LitJson;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BubbleManager : MonoBehaviour
{
    public Text levelScore;
    public GameObject lightningControll;
    public GameObject game_bg;
    [HideInInspector]
    public int indexMoveList;
    public GameObject energyField;
    [HideInInspector]
    public bool _shooterEnergy;
    [HideInInspector]
    public bool haveEnergy;
    public GameObject monster_54;
    public Text popNumPrefab;
    public GameObject PrefectPopPrefab;

    public GameObject ball_parent;
    public GameObject thePrefab;
    private Bubble collider_ball;
    private Index park_index;
    private GameObject Meshes;
    private GameObject _Meshes;
    /// <summary>
    /// When set, a final parking spot sends the shooter into a box grid (createMesh or a
    /// MoveControlList entry) instead of ParkBubble.
    /// </summary>
    private bool AddCollider;
    public GameObject CreateParent;
    private const int moveEditType = 80;
    private int hingeNumber;
    [HideInInspector]
    public List<GameObject> moveList = new List<GameObject>();
    public List<MoveRotateControl> MoveControlList = new List<MoveRotateControl>();
    [HideInInspector]
    public List<int> moveListEdit = new List<int>();
    [HideInInspector]
    public int rowOfMoveR;
    private int numberTemp;
    private Finger fingerSet = new Finger();
    [HideInInspector]
    public List<GameObject> squares = new List<GameObject>();
    [HideInInspector]
    public CreateMesh createMesh;
    private int colMax;
    private int colMin;
    [HideInInspector]
    public const int targetPress = 4;
    public Transform underPressTrans;
    public GameObject pressLine;
    public GameObject TopParent;
    private Vector3 pressVec;
    public GameObject blueLine;
    public GameObject redLine;
    private bool pressColor;
    private float pressTime;
    private float pressAudio;
    public GameObject SavaAnimation_dogbone;
    public GameObject SavaAnimation_dogbone2;
    public Transform SavaAnimationEndPos;
    private Bubble reward_ball;
    [HideInInspector]
    public bool isFirstTouch = true;
    public int timeBeforeNewRoot = 3;
    private int AddLine = 5;
    /// <summary>
    /// Tolerance passed to IsFinalParkingIndex on every physics step while a shot is in flight.
    /// </summary>
    public float collisionEpsilon = 0.82f;
    [HideInInspector]
    public Vector3 PositionOfCollider;
    [HideInInspector]
    public Vector3 BouncePosition;
    private bool haveBounce = false;
    private bool shouldPark = false;
    private bool Bounce = false;
    private bool haveScheme = false;
    [HideInInspector]
    public bool costCoin;

    [HideInInspector]
    public bool isGuide;
    [HideInInspector]
    public bool isFingerTouch;
    [HideInInspector]
    public bool isCanTouch;
    private bool isLineTouch;
    private bool isCancleTouch;
    private const int EditType = 60;
    /// <summary>
    /// Aim angle in degrees, where 90 points straight up; ResetLineArrayPoint rewrites it.
    /// </summary>
    private float _shootingAngle = 90.0f;
    private Vector3[] path_saveLine;
    private float angleOfLine;
    private bool isRight;
    private float xPoint;
    private float yPoint;
    private float x1Point;
    private float y1Point;
    private MonsterAnimMashineController DropMonster;
    private BigMonsterAnimMashineController RotateMonster;
    public GameObject ball;
    public GameObject shoot_point;
    public Vector3 shoot_point_move;
    private float timewinUpdate;

    public GameObject fraction;
    private List<GameObject> onScreenParticles = new List<GameObject>();
    [HideInInspector]
    public BubbleGrid _grid;
    [HideInInspector]
    public Bubble _shooter;
    [HideInInspector]
    public Bubble _next;
    public bool _fired;
    /// <summary>
    /// While true, Update skips UpdateTouch, so no new aim or shot is read.
    /// </summary>
    public bool _firedJudge;
    private bool ball_is_move;
    public LBRect _boundRect;
    public AudioClip gamebgclip1;
    public AudioClip gamebgclip2;
    public AudioClip gamebgclip3;
    public AudioClip gamebgclip4;
    public AudioClip gamebgclip5;
    public AudioClip win_end_bg;
    public AudioClip win;
    public AudioClip faild;
    public AudioClip btn_click;
    public AudioClip stickClip;
    public AudioClip destroyGroupClip;
    public AudioClip reboundClip;
    public AudioClip exchange;
    public AudioClip reciprocal_tenball;
    public AudioClip cleanball;
    public AudioClip clourball;
    public AudioClip boom0;
    public AudioClip boom1;
    public AudioClip boom2;
    public AudioClip boom3;
    public AudioClip cool;
    public AudioClip good;
    public AudioClip greate;
    public AudioClip timeover;
    public AudioClip daojishi;
    public AudioClip savedog;
    public AudioClip dropMonster;
    public AudioClip winflower;
    public AudioClip winhecai;
    public AudioClip boom_blast;
    public AudioClip boom_bubbleball;
    public AudioClip boom_clean;
    public AudioClip boom_color;
    public AudioClip boom_covering;
    public AudioClip boom_transverse;
    public AudioClip boom_turncolor;
    public AudioClip boom_vortext;
    public AudioClip boom_ice;
    public AudioClip boom_snow;
    public AudioClip boom_zengjia;
    public AudioClip boom_jianshao;
    public AudioClip getballeffect;
    public AudioClip mainscenegetstar;
    public AudioClip fiveShoot;
    public AudioClip moveToPoint;
    public AudioClip bubble_hit3;
    public AudioClip reward_sound;
    public AudioClip lightSound;
    public AudioClip pressAlert;

    #region   各个球的图片
    public Sprite _bubble_1;
    public Sprite _bubble_2;
    public Sprite _bubble_3;
    public Sprite _bubble_4;
    public Sprite _bubble_5;
    public Sprite _bubble_6;
    public Sprite _bubble_7;
    public Sprite _bubble_8;
    public Sprite _bubble_11;
    public Sprite _bubble_12;
    public Sprite _bubble_13;
    public Sprite _bubble_14;
    public Sprite _bubble_31;
    public Sprite _bubble_33;
    public Sprite _bubble_34;
    public Sprite _bubble_35;
    public Sprite _bubble_36;
    public Sprite _bubble_37;
    public Sprite _bubble_38;
    public Sprite _bubble_38_0;
    public Sprite _bubble_41;
    public Sprite _bubble_42;
    public Sprite _bubble_43;
    public Sprite _bubble_44;
    public Sprite _bubble_45;
    public Sprite _bubble_49;
    public Sprite _bubble_51;
    public Sprite _bubble_52;
    public Sprite _bubble_57;
    public Sprite _bubble_58;
    public Sprite _bubble_70;
    public Sprite _bubble_72;
    public Sprite _bubble_73;
    public Sprite _bubble_75;
    public Sprite _bubble_76;
    public Sprite _bubble_78;
    public Sprite _bubble_97;
    public Sprite _bubble_99;
    #endregion

    public GameObject effect1;
    public GameObject effect2;
    public GameObject effect3;
    public GameObject effect4;
    public GameObject effect5;
    public GameObject effect6;
    public GameObject effect7;
    public GameObject effect8;
    public GameObject effect9;
    public GameObject effect10;
    public GameObject effect11;
    public GameObject effect12;
    public GameObject effect13;
    public GameObject effect14;
    public GameObject effect15;
    public GameObject effect16;
    public GameObject effect17;
    public GameObject effect18;
    [HideInInspector]
    public GameObject effect19;
    public GameObject effect20;
    public GameObject effect21;
    public GameObject effect22;
    public GameObject effect23;
    public GameObject effect24;
    public GameObject effect25;
    public GameObject effect26;
    public GameObject effect27;
    public GameObject effect28;
    public GameObject effect29;
    public GameObject effect30;
    public GameObject effect31;
    public GameObject effect_ball_30;
    public GameObject effect_ball_98;
    public GameObject baiquan;
    private GameObject subEffect;

    public GameObject tuowei;
    public GameObject xuanwo;
    private GameObject win_xuanwo;
    public GameObject winWhitePrefab;

    [HideInInspector]
    public GameObject tuoweiEffect;
    [HideInInspector]
    public float _dx;
    [HideInInspector]
    public float _dy;

    /// <summary>
    /// Sized G.rows by G.cols in Start, so it must be recreated if those dimensions change.
    /// </summary>
    private bool[,] _visited;
    private int show_rows = 8;
    /// <summary>
    /// A single cached one-second wait, so yielding it reuses one object instead of allocating a
    /// new one each time.
    /// </summary>
    WaitForSeconds effectSeconds = new WaitForSeconds(1f);

    #region 关卡面板上文件
    private GameObject canvas;

    private GameObject planbg;
    private GameObject planwin;
    private GameObject planlose;
    private GameObject planbuybubble;
    private GameObject BuyBubbleOk;
    private GameObject BuyBubbleSet;

    private GameObject planbuytime;
    private GameObject BuyTimeOk;
    private GameObject BuyTimeSet;

    private GameObject hugePopEffectpos;
    #endregion

    #region 顶部移动条上的建筑
    public GameObject StarImageLeft;
    public GameObject StarImageMiddle;
    public GameObject StarImageRight;
    #endregion

    #region 玩法目标面板
    private GameObject GameTargetPanel;
    private GameObject traget1;
    private GameObject traget2;
    private GameObject traget3;
    private GameObject traget4;
    private GameObject traget5;
    private GameObject traget6;
    private GameObject traget7;
    private GameObject traget51;
    private GameObject traget52;
    #endregion

    private GameObject plane_animation;
    public GameObject levelTarget;
    public GameObject monsterC;
    public GameObject bullbegin;
    public GameObject bullend;
    private bullpath bull_path;
    private Sprite_Animation sprite_animation;
    private int current_max_rows;
    private bool is_first_loader;
    public bool iswinorlose;
    private bool gamecanstar;
    private float Target_current_time;
    public int Target_current_number;
    public int Target_quantity;
    private GameObject[] ParticleExamples;

    private Bubble.Type bubble_tag;
    private Bubble.Type bubble_tag2;

    private Vector3 Begin_point;

    public bool ball_is_fire;
    public bool AdsReward;

    public GameObject AdsRewardBox;
    public GameObject RewardBubble;
    public ProgressChange p_change;
    public numChanged n_change;
    public Propsscript p_clour;
    public Propsscript p_clean;
    public UnityEngine.UI.Text ShootBallNumber;

    public GameObject reward_change;
    [HideInInspector]
    public RewardProgress rewardChangeScri;

    private float current_x;
    private float current_y;

    public GameObject LineQiu;
    private Vector3 SetPoint;
    private Vector3 SetLine;
    public Sprite[] sprite_qiu;
    private Bubble.Type LineType;
    private int current_line_point;
    private int left_point;
    private int right_point;
    private bool left_is_canRecord;
    private bool right_is_canRecord;
    /// <summary>
    /// Number of dots in each of the three aiming-line pools. complete() treats index 19 as the
    /// last dot, which matches linepoint_numner - 1 only while this stays 20.
    /// </summary>
    private int linepoint_numner = 20;
    private bool reward_is_special_ball;
    /// <summary>
    /// The main, middle and end dot lists and their renderer and flag lists are index-aligned:
    /// entry i in each belongs to the same dot slot.
    /// </summary>
    private List<GameObject> linearray = new List<GameObject>();
    private List<SpriteRenderer> linearray_render = new List<SpriteRenderer>();
    private List<Vector3> linearray_position = new List<Vector3>();
    private List<GameObject> linearray_middle = new List<GameObject>();
    private List<SpriteRenderer> linearray_mRender = new List<SpriteRenderer>();
    private List<bool> linearray_middle_bool = new List<bool>();
    private List<GameObject> linearray_end = new List<GameObject>();
    private List<SpriteRenderer> linearray_eRender = new List<SpriteRenderer>();
    private List<bool> linearray_end_bool = new List<bool>();
    private bool HitCreateBomb;
    private bool HitCreateSplash;
    private Index HitIndex = new Index(0, 0);
    private List<GameObject> top_nume = new List<GameObject>();
    public GameObject lineMesh;
    public List<Bubble> ball_monster_list = new List<Bubble>();
    public List<CreateBombControl> ball_98_list = new List<CreateBombControl>();
    private Index HitSplashIndex = new Index(0, 0);
    public List<CreateSplashControl> ball_210_list = new List<CreateSplashControl>();
    [HideInInspector]
    private int last_row_count;
    private float type_5_wait_time;


    private GameObject GoogleSave;
    private GameObject googlePlusBtn;
    [HideInInspector]
    public SpawnPool ballPool;
    /// <summary>
    /// Counts physics steps in units of 0.02 to time the downward push in pressure mode.
    /// </summary>
    private float pressTimeSet;
    private Vector3 TouchMoveSet;
    private Vector3 setCreateVec;
    private Vector3 particlePosition;

    
    void Start()
    {
        // _grid, _visited and ballPool are assigned before LoadNextLevel runs, and InitPanel
        // assigns createMesh, which the parking path in FixedUpdate uses.
        _grid = GetComponent<BubbleGrid>();
        _visited = new bool[G.rows, G.cols];

        Commondata.isAdsShowed = false;
        // The same pool later despawns the shooter's trail effect (tuoweiEffect) when the shooter
        // parks.
        ballPool = PoolManager.Pools["poolBall"];
        playBgAndMusic();
        InitPanel();
        initEffect();
        LoadNextLevel();
        // Started by string name, so the coroutine method must keep exactly this name.
        StartCoroutine("CheckForDeletedParticles");
    }

    void FixedUpdate()
    {
        // Only a fired, live shooter is advanced; each physics step computes at most one move or
        // one parking outcome.
        if (_fired && _shooter != null)
        {
            
            Vector3 position = _shooter.transform.position;
            float currentX = position.x;
            float currentY = position.y;
            // A collision flagged by the shooter turns its direction to the collider direction and
            // records the bounce point. The flag is consumed and the step returns, so the shooter
            // does not move this step.
            if(_shooter.isCollision)
            {
                _dx = PositionOfCollider.normalized.x;
                _dy = PositionOfCollider.normalized.y;
                BouncePosition = _shooter.transform.position;
                _shooter.isCollision = false;
                return;
            }
            // While an energy collision is pending, the shooter stays where it is.
            if (_shooter.isEnergyCollision)
                return;
            // The parking check returns the new position, the new direction and whether this is
            // the final spot. All four replace the local values, so a bounce inside the check is
            // carried into the next step.
            ParkingStateInfo parkingState = IsFinalParkingIndex(G.bubbleSpeed, collisionEpsilon, currentX, currentY, _dx, _dy, true);
            _dx = parkingState.dx;
            _dy = parkingState.dy;
            currentX = parkingState.x;
            currentY = parkingState.y;
            if(parkingState.final && !AddCollider)
            {
                SetPoint.Set( currentX,currentY,0);
                ParkBubble(SetPoint);
            }
            else if (parkingState.final && AddCollider)
            {
                if (Commondata.current_game_addType == 1)
                {
                    // The shooter is reparented first so it moves with the container, then snapped
                    // to the square's position and registered in boxGrid at its row and column.
                    _shooter.gameObject.transform.parent = MoveControlList[indexMoveList].BallOfContain.transform;
                    GameObject square = MoveControlList[indexMoveList].GetSquare(_shooter.row, _shooter.col).gameObject;
                    _shooter.gameObject.transform.position = square.transform.position;
                    MoveControlList[indexMoveList].boxGrid.Set(_shooter.row, _shooter.col, _shooter);
                }
                else 
                {
                    // If the box grid already holds something at the shooter's cell, the shooter
                    // is removed with the boom0 sound instead of overwriting that cell. Its trail
                    // is despawned, the flags are cleared, a new shooter is loaded and the step
                    // ends.
                    if(createMesh.boxGrid.Get(_shooter.row, _shooter.col))
                    {
                        if (tuoweiEffect)
                        {
                            ballPool.Despawn(tuoweiEffect.transform, ballPool.transform);
                            tuoweiEffect = null;
                        }

                        _shooter.isEnergyCollision = false;
                        _shooterEnergy = false;
                        _shooter.BeginRemove(0.01f, boom0);
                        _shooter = null;
                        _fired = false;
                        LoadShooterBubble();
                        return;
                    }
                    _shooter.gameObject.transform.parent = createMesh.BallOfContain.transform;
                    GameObject square = createMesh.GetSquare(_shooter.row, _shooter.col).gameObject;
                    _shooter.gameObject.transform.position = square.transform.position;
                    createMesh.boxGrid.Set(_shooter.row, _shooter.col, _shooter);
                }
                // The trail is despawned back into the pool and the reference cleared, so a later
                // shot cannot despawn it twice.
                if (tuoweiEffect)
                {
                    ballPool.Despawn(tuoweiEffect.transform, ballPool.transform);
                    tuoweiEffect = null;
                }
                RemoveHitEffect();
                if (Commondata.current_game_addType == 1)
                {
                    // checkBall is set before StopBubble, so StopBubble works on the ball that
                    // just landed.
                    MoveControlList[indexMoveList].checkBall = _shooter;
                    MoveControlList[indexMoveList].StopBubble(); 
                }
                else
                {
                    createMesh.checkBall = _shooter;
                    createMesh.StopBubble(); 
                }
            }
            else if(_shooter)
            {
                // Moves the shooter by the difference between the computed position and the
                // position read at the start of this step.
                _shooter.transform.Translate(currentX - position.x, currentY - position.y,0);
            }
            else
            {
                LoadShooterBubble();
            }
        }
        // The downward push runs only in game type 6, after costCoin is set, and while the game is
        // neither paused nor ended.
        if (Commondata.game_is_pause || iswinorlose || Commondata.current_game_type != 6 || !costCoin)
            return;
        // 0.02 is added per physics step, so the threshold is reached every second step. Each push
        // moves ball_parent down 0.2 and lowers _boundRect.top by the same amount, keeping the
        // bounds aligned with the balls. Over two steps that is 0.2 units, or 5 units per second
        // at 50 steps per second.
        pressTimeSet += 0.02f;
        if (pressTimeSet>=0.04f)
        {
            pressTimeSet = 0;
            _boundRect.top -= 0.2f;
            pressVec.Set(0, -0.2f, 0);
            ball_parent.transform.Translate(pressVec);
            UpdateUnderpressure();
        }
    }
    /// <summary>
    /// 游戏里的具体执行
    /// </summary>
    void Update()
    {
        // While paused or after a result, a pending cancel-touch flag is cleared and nothing else
        // runs.
        if (Commondata.game_is_pause || iswinorlose)
        {
            if (isCancleTouch)
            {
                isCancleTouch = false;
                return;
            }
            return;
        }

        // Classic mode passes the accumulated time to WinOrLose before resetting it; other modes
        // reset first and call the overload with no argument. For example, frames of 0.06 and 0.06
        // add up to 0.12, which exceeds 0.1, so WinOrLose receives 0.12.
        if (Commondata.current_game_type == GameType.ClassicMode_ALL)
        {
            timewinUpdate += Time.deltaTime;
            if (timewinUpdate > 0.1f)
            {
                if (!iswinorlose && gamecanstar)
                {
                    WinOrLose(timewinUpdate);
                }
                timewinUpdate = 0;
            }
        }
        else
        {
            timewinUpdate += Time.deltaTime;
            if (timewinUpdate > 0.1f)
            {
                timewinUpdate = 0;
                if (!iswinorlose && gamecanstar)
                {
                    WinOrLose();
                }
            }

        } 

        if (!isGuide && !_firedJudge)
        {
            UpdateTouch();

        }
    }

    /// <summary>
    /// 初始化这个场景的一些属性
    /// </summary>
    void InitPanel()
    {
        // These scene lookups go by object name. A missing "Plane_animation" makes the
        // GetComponent call on the next line throw, because Find returns null.
        hugePopEffectpos = GameObject.Find("HugePopFire1");
        plane_animation = GameObject.Find("Plane_animation");
        sprite_animation = plane_animation.GetComponent<Sprite_Animation>();
        createMesh = CreateParent.GetComponent<CreateMesh>();
        bull_path = bullbegin.GetComponent<bullpath>();
    }


    public void DestroyAdsView()
    {
        AdsManager.Instance.HideBanner();
    }

    public void showAds()
    {
        AdsManager.Instance.ShowBanner();
    }
    /// <summary>
    /// tag 1, 2 and 3 select the left, middle and right star images; any other value changes
    /// nothing.
    /// </summary>
    public void setStarImage(int tag,bool var)
    {
        switch (tag)
        {
            case 1:
                StarImageLeft.SetActive(var);
                break;
            case 2:
                StarImageMiddle.SetActive(var);
                break;
            case 3:
                StarImageRight.SetActive(var);
                break;
            default:
                break;
        }
    }

    #region   数据初始化
    /// <summary>
    /// Index i of ParticleExamples holds effect(i + 1), 31 entries in all, including effect19,
    /// which is hidden in the inspector. effect_ball_30, effect_ball_98 and baiquan are not in the
    /// table.
    /// </summary>
    void initEffect()
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(effect1);
        list.Add(effect2);
        list.Add(effect3);
        list.Add(effect4);
        list.Add(effect5); 
        list.Add(effect6); 
        list.Add(effect7); 
        list.Add(effect8); 
        list.Add(effect9); 
        list.Add(effect10); 
        list.Add(effect11); 
        list.Add(effect12); 
        list.Add(effect13); 
        list.Add(effect14); 
        list.Add(effect15); 
        list.Add(effect16); 
        list.Add(effect17); 
        list.Add(effect18); 
        list.Add(effect19); 
        list.Add(effect20); 
        list.Add(effect21); 
        list.Add(effect22);
        list.Add(effect23); 
        list.Add(effect24); 
        list.Add(effect25); 
        list.Add(effect26);
        list.Add(effect27); 
        list.Add(effect28); 
        list.Add(effect29); 
        list.Add(effect30);
        list.Add(effect31);
        ParticleExamples = list.ToArray();
    }

    /// <summary>
    /// Resets the per-level static counters and component flags so a new level starts with no
    /// score, combo, time or win or loss state.
    /// </summary>
    void initData()
    {
        Commondata.game_is_pause = false;
        Commondata.current_bull_number = 0;
        Commondata.current_Fraction = 0;
        Commondata.max_Fraction = 0;
        Commondata.current_level_add_coin = 0;
        Commondata.Combo_number = 0;
        Commondata.Combo_RewardBull = 0;
        Commondata.current_game_time = 0;
        Commondata.current_game_star = 0;
        Commondata.time_model_show = true;
        Commondata.game_is_end = false;
        Target_current_time = 0f;
        Target_current_number = 0;
        gamecanstar = false;
        iswinorlose = false;
        ball_is_fire = false;
        _fired = false;
        costCoin = false;
        levelScore.text = "0";
        type_5_wait_time = 0f;
        // The shoot point's screen position is cached from Camera.main at level start.
        shoot_point_move = Camera.main.WorldToScreenPoint(shoot_point.transform.position);
        hingeNumber = 0;
        Commondata.current_game_addType = 0;
        rowOfMoveR = 0;
        colMax = 0;
        // colMin starts above colMax, the reverse of a valid range.
        colMin = 10;
        AddLine = 5;
        Commondata.moveModeAlive = false;
        ShootBallNumber.text = "0";
        monster_54.SetActive(false);
        haveBounce = false;
        BouncePosition = GetShooterPosition();
        haveScheme = false;
        LineType = Bubble.Type.None;
        initTopNum();
        initOtherData();
        // Shot flags, combo bar, stars and goal bookkeeping of the last level.
        initShotData();
    }
    /// <summary>
    /// Destroys whatever special-ball objects remain from the last level. Entries that Unity
    /// already destroyed test false and are skipped, and each list is emptied afterward.
    /// </summary>
    void initOtherData()
    {
        for (int i = 0; i < ball_monster_list.Count; i++)
        {
            if (ball_monster_list[i])
                Destroy(ball_monster_list[i].gameObject);
        }
        ball_monster_list.Clear();
        for (int i = 0; i < ball_98_list.Count; i++)
        {
            if (ball_98_list[i])
                Destroy(ball_98_list[i].gameObject);
        }
        ball_98_list.Clear();
        for (int i = 0; i < ball_210_list.Count; i++)
        {
            if (ball_210_list[i])
                Destroy(ball_210_list[i].gameObject);
        }
        ball_210_list.Clear();
    }
    #endregion

    public void RewardSpecialBall()
    {
        reward_is_special_ball = true;
    }

    #region  线球
    /// <summary>
    /// 初始化线球对象
    /// </summary>
    void initLineArray()
    {

        // The dot pools are built only on the first call; later levels reuse them, and their
        // tweens keep running.
        if (linearray.Count > 0)
        {
            return;
        }
        // Each slot creates three dots (main, middle and end), parents them under lineMesh and
        // starts them with their renderers disabled.
        for (int i = 0; i < linepoint_numner; i++)
        {
            GameObject obj = Instantiate(LineQiu);
            obj.transform.parent = lineMesh.transform;
            linearray.Add(obj);
            linearray_render.Add(obj.GetComponent<SpriteRenderer>());
            linearray_render[i].enabled = false;
            linearray[i].transform.parent = lineMesh.transform;
            linearray_position.Add(obj.transform.position);

            GameObject m_obj = Instantiate(LineQiu);
            m_obj.transform.parent = lineMesh.transform;
            linearray_mRender.Add(m_obj.GetComponent<SpriteRenderer>());
            linearray_mRender[i].enabled = false;
            linearray_middle.Add(m_obj);
            linearray_middle_bool.Add(true);

            GameObject e_obj = Instantiate(LineQiu);
            e_obj.transform.parent = lineMesh.transform;
            linearray_eRender.Add(e_obj.GetComponent<SpriteRenderer>());
            linearray_eRender[i].enabled = false;
            linearray_end.Add(e_obj);
            linearray_end_bool.Add(true);
        }
        lineOfBull();
    }
    /// <summary>
    /// Dot i starts at local y = 40 * i and tweens to 800 in (20 - i) * 0.3 seconds, so every dot
    /// moves at 133.3 units per second and the 40-unit spacing holds. For example, dot 0 covers 800
    /// in 6 seconds, and dot 19 covers 40 in 0.3 seconds.
    /// </summary>
    void lineOfBull()
    {
        for (int i = 0; i < linepoint_numner; i++)
        {
            SetLine.Set(0, i * 40, 0);
            linearray[i].transform.localPosition =  SetLine;
            float endPoint = 800;
            float time = (linepoint_numner - i) * 0.3f;
            GameObject dot = linearray[i].gameObject;
            if (i == linepoint_numner - 1)
            {
                dot.transform.DOLocalMoveY(endPoint, time).SetEase(Ease.Linear).SetLoops(1).OnComplete(delegate ()
                {
                    complete(dot,19);
                }).SetAutoKill(true);
            }
            else
            {
                dot.transform.DOLocalMoveY(endPoint, time).SetEase(Ease.Linear).SetLoops(1).OnComplete(delegate ()
                {
                    complete(dot);
                }).SetAutoKill(true);
            }
        }
    }
    /// <summary>
    /// At the top, each dot restarts from y = 0 and then loops 0 to 800 every 6 seconds, the same
    /// speed as the first pass. Dot 19 instead restarts 35 below dot 0's current y: dot 19 finishes
    /// after 0.3 seconds, when dot 0 is near 40, so dot 19 resumes near 5.
    /// </summary>
    void complete(GameObject obj,int index=0)
    {
        if (index == 19)
        {
            obj.transform.localPosition = new Vector3(0, linearray[0].transform.localPosition.y - 35, 0);
        }
        else
        {
            obj.transform.localPosition = new Vector3(0, 0, 0);
        }
        // SetLoops(-1) repeats the tween forever, and each restart begins from the position set
        // just above.
        obj.transform.DOLocalMoveY(800, 6).SetEase(Ease.Linear).SetLoops(-1);
    }
    /// <summary>
    /// 线球隐藏
    /// </summary>
    void ClearLingArrayPoint()
    {
        for (int i = 0; i < linepoint_numner; i++)
        {
            linearray_render[i].enabled = false;
            linearray_mRender[i].enabled = false;
            linearray_middle_bool[i] = true;
            linearray_middle[i].transform.DOKill(false);
            linearray_eRender[i].enabled = false;
            linearray_end_bool[i] = true;
            linearray_end[i].transform.DOKill(false);
        }

        current_line_point = 0;
        left_point = 0;
        right_point = 0;
        left_is_canRecord = false;
        right_is_canRecord = false;
        isRight = false;
    }

    /// <summary>
    /// 方向移动更新
    /// </summary>
    void ResetLineArrayPoint(Finger f)
    {
        SetPoint.Set(f.x,f.y,0);
        Vector3 touchPosition = Camera.main.ScreenToWorldPoint(SetPoint);
        Vector3 shooterPosition = GetShooterPosition();
        if (touchPosition.y >= shooterPosition.y)
        {
            // Mathf.Rad2Deg converts radians to degrees. The angle is clamped to between
            // G.shootingMinAngle and 180 minus that value, which keeps shots off the side walls.
            _shootingAngle = Mathf.Atan2(touchPosition.y - shooterPosition.y, touchPosition.x - shooterPosition.x) * Mathf.Rad2Deg;
            _shootingAngle = Mathf.Clamp(_shootingAngle, G.shootingMinAngle, 180 - G.shootingMinAngle);
            // The dots run along local +y, so an angle of 90 means no rotation. A 45-degree aim
            // rotates the line by -45, unless the clamp raises the angle.
            lineMesh.transform.rotation = Quaternion.Euler(0, 0, _shootingAngle - 90);
        }
    }

    /// <summary>
    /// 隐藏第i个中间线球
    /// </summary>
    void completelineMiddle(int i)
    {
        linearray_mRender[i].enabled = false;
    }
    /// <summary>
    /// 隐藏第i个末端线球
    /// </summary>
    void completelineEnd(int i)
    {
        linearray_eRender[i].enabled = false;
    }
    #endregion

    /// <summary>
    /// //顶部数字
    /// </summary>
    void initTopNum()
    {
        if (top_nume.Count > 0)
        {
            for (int i = 0; i < 11; i++)
            {
                top_nume[i].SetActive(false);
            }
 
            return;
        }
        for (int i = 0; i < 11; i++)
        {
            GameObject pet = Instantiate(SavaAnimation_dogbone);
            pet.transform.parent = ball_parent.transform;
            top_nume.Add(pet);
            pet.SetActive(false);
        }
    }
}
