/*
 * Holds the game's shared global state as static members that any script reads and writes without
 * an instance. Commondata keeps the changing session state, such as pause and end flags, bubble
 * counts, score, combo, stars, current level and sound switches. G keeps storage key names, layout
 * sizes, layer numbers, scoring tables, effect indices, prices and outbound URLs. Static fields
 * keep their values across scene loads until the app restarts or a script overwrites them, so each
 * reader sees whatever the last writer left. For example, Dogpath advances level_number and
 * EndAnim reads it to pick a guide.
 */
using UnityEngine;
//游戏所用到的数据

public class Commondata
{               
	public static bool rate_is_first_loading; //是否第一次加载提示
	/// <summary>
	/// When Dogpath finishes its walk with this flag set, it does not open the next-level panel and
	/// sets rate_can_loading to true instead.
	/// </summary>
	public static bool rate_is_loading;       // 显示弹窗情况
	/// <summary>
	/// Dogpath clears this flag at the start of each map walk, so it only becomes true again
	/// through that deferred case.
	/// </summary>
	public static bool rate_can_loading;      // 是否允许加载弹出窗口
	public static bool game_is_pause;         // 游戏暂停状态判断
	public static bool game_is_end;           //游戏结束状态判断
	public static bool game_win_or_lose;      //游戏的输赢状态判定
	public static int max_bull_number;       //最大的泡泡数量
	/// <summary>
	/// EditPopNumber treats a value of exactly 3 after a +3 pop-up as the moment to load a shooter
	/// or next bubble, and it copies this count into the shooter label.
	/// </summary>
	public static int current_bull_number;   //当前剩余的泡泡数量
	/// <summary>
	/// Null until a script assigns an array.
	/// </summary>
	public static int[] _shootbullType;      //储存射击的泡泡颜色
	public static float current_Fraction;     //当前的分数
	public static float max_Fraction;         //最大的分数
	public static int Combo_number;          //连战的的数量
	public static int Combo_RewardBull;      //连战奖励的泡泡
	/// <summary>
	/// Dogpath compares this with the stars saved for the level, and only a higher value awards
	/// coins and overwrites the saved count.
	/// </summary>
	public static int current_game_star;     //当前游戏的星级
	public static int current_game_time;     //当前游戏的进行时间
	public static int current_game_addType;  //当前游戏中什么类型泡泡数量增加
	public static bool moveModeAlive;        //当前游戏特殊泡泡存活情况
	public static int current_heart_num;     //生命值初始化
	/// <summary>
	/// Dogpath sets this only when the star count improves, so after a level with no improvement it
	/// still holds the amount from the previous award.
	/// </summary>
	public static int current_level_add_coin;
	public static bool game_is_first_loading = true; //游戏的第一次加载用于关卡数据的加载
	public static bool button_is_first_loading = true; //游戏加载的提示框禁止再显示
	/// <summary>
	/// Level numbers start at 1 and double as the names of the map button GameObjects that Dogpath
	/// finds. Dogpath increments this after each walk and clamps it to G.GameMaxLevel.
	/// </summary>
	public static int level_number = 1;      //游戏关卡的数量
	/// <summary>
	/// Both switches start at 1, the same value as G.open.
	/// </summary>
	public static int game_music = 1;        //游戏是否静音
	public static int game_sound = 1;        //游戏是否静效音
	public static int current_game_type = 1;            //当前游戏得目标：普通模式，target1,target2，target3,时间模式
	public static int current_target_quliity = 1;       //target的数量
	public static int current_coin_number;              //当前游戏内金币的数量
	public static int current_clourbull_num = 3;        //当前彩虹色泡泡的概率
	public static int current_cleanbull_num = 3;        //当前清除一行泡泡的概率
	
	public static string apdroidAppUrl = "market://details?id=com.example.bubble";//最小静态变量，好评
	public static string IosAppUrl ="https://itunes.apple.com/us/app/example-bubble/id0000000000?l=zh&ls=1&mt=8";
	public static string googleShareUrl = "https://play.google.com/store/apps/details?id=com.example.bubble";

	// 静态变量
	public static bool FirstLoad = true;

	public static bool top_target_show; //游戏中达成目标的成就提示
	public static bool UI_win_isvisble;
	/// <summary>
	/// Dogpath.Start walks the marker only while this is true, and DogMove clears it at once, so
	/// each time it is set produces a single walk.
	/// </summary>
	public static bool dogcan_move;
	/// <summary>
	/// Dogpath forces this to false at or past G.GameMaxLevel, so the last level never opens a
	/// next-level panel.
	/// </summary>
	public static bool isNext;
	public static bool isAdsShowed = false;
	public static bool FullFirstLoad = true;
	public static bool time_model_show; //游戏倒计时变色
	public static bool faceBookStatus = false;
	public static bool BuyColor;

}

/// <summary>
///存储游戏数据
/// </summary>
public class G
{
	/// <summary>
	/// The guide keys are read with PlayerPrefs.GetInt using close as the default. A key that was
	/// never saved reads as 0 and the guide shows, while any stored value other than 0 hides it.
	/// </summary>
	public const int open = 1;
	public const int close = 0;
	
	//存储静音音效的NAME
	public const string sound_name = "Paopao_Sound"; //存储游戏音效关闭设置
	public const string music_name = "Paopao_music"; //存储游戏背景关闭设置
	
	//存储一星以及两星数据，键值对数据存储，金币数据data.rmskinsave
	public const string level_star = "Paopao_level_star"; //存储游戏星级数据
	public const string level_name = "Paopao_level_name"; //存储游戏通关级别

	public const string count_coin_number = "Paopao_count_coin_number";//存储游戏金币数量
	public const string count_heart_number = "Paopao_count_heart_number";//存储游戏爱心数量
	public const string heart_time = "Paopao_heart_time";//存储爱心时间类型
	public const string level_coin = "Paopao_level_coin";//	存储关卡的金币
	
	public const string bull_clour_num = "Paopao_clour_num"; //存储彩虹色泡泡的概率
	public const string bull_clean_num = "Paopao_clean_num"; //存储清除一行泡泡的概率
	/// <summary>
	/// Key numbers do not follow level numbers. EndAnim maps levels to keys, for example level 3 to
	/// guide_8 and level 10 to guide_13.
	/// </summary>
	public const string guide_1 = "guide_Panel_1_edit"; //引导面板是否显示,参考PanelGuideFirst脚本
	public const string guide_2 = "guide_Panel_2_edit";
	public const string guide_3 = "guide_Panel_3_edit";
	public const string guide_4 = "guide_Panel_4_edit";
	public const string guide_5 = "guide_Panel_5_edit";
	public const string guide_6 = "guide_Panel_6_edit";
	public const string guide_7 = "guide_Panel_7_edit";
	public const string guide_8 = "guide_Panel_8_edit";
	public const string guide_9 = "guide_Panel_9_edit";
	public const string guide_10 = "guide_Panel_10_edit";
	public const string guide_11 = "guide_Panel_11_edit";
	public const string guide_12 = "guide_Panel_12_edit";
	public const string guide_13 = "guide_Panel_13_edit";
	public const string guide_14 = "guide_Panel_14_edit";
	public const string guide_15 = "guide_Panel_15_edit";
	public const string guide_16 = "guide_Panel_16_edit";
	public const string guide_17 = "guide_Panel_17_edit";
	public const string guide_18 = "guide_Panel_18_edit";
	public const string guide_19 = "guide_Panel_19_edit";
	public const string guide_20 = "guide_Panel_20_edit";
	public const string guide_21 = "guide_Panel_21_edit";
	public const string guide_22 = "guide_Panel_22_edit";
	public const string guide_23 = "guide_Panel_23_edit";
	public const string guide_24 = "guide_Panel_24_edit";
	public const string guide_25 = "guide_Panel_25_edit";
	public const string guide_26 = "guide_Panel_26_edit";
	public const string guide_27 = "guide_Panel_27_edit";
	public const string guide_28 = "guide_Panel_28_edit";
	public const string guide_29 = "guide_Panel_29_edit";
	public const string guide_30 = "guide_Panel_30_edit";
	public const string guide_31 = "guide_Panel_31_edit";
	public const string guide_32 = "guide_Panel_32_edit";
	public const string guide_33 = "guide_Panel_33_edit";
    /// <summary>
    /// Unlike the keys above, these two strings have no underscore before edit. Saved values are
    /// found only under the exact string, so changing it would lose them.
    /// </summary>
    public const string guide_34 = "guide_Panel_34edit";
    public const string guide_35 = "guide_Panel_35edit";

	
	public const string guide_shooter = "guide_shooter_ball";    //此参数未起作用
	public const string taskRainbowNumber = "TaskRainNumber";    //彩虹泡泡次数
	public const string taskCleanNumber = "TaskCleanNumber";
	public const string taskExchangeNumber = "TaskExchangeNumber";
	public const string taskShootNumber = "TaskShootNumber";
	public const string taskBatterNumber = "TaskBatterNumber";
	public const string removeAd = "PurchasesRemoveIAd";
	
	/// <summary>
	///静态素质数据
	/// </summary>
	//静态数据
	public static float width = 480f;                                //当前界面宽度
	public static float height = 800f; //当前界面高度
	public static float shoot_radius = 27f;                                       //泡泡半径
	public static float radius = 21f;     //泡泡半径
	public static int rows = 250;                                     // 顶部天花板的行数
	public static int cols = 11;                                     //顶部天花板的列数
	public static int moverows = 50;                                     // 物理天花板的行数
	public static int movecols = 11;
	public static int rowsInData = 22; //存储数据天花板行数小于23
	public static int colsInData = 11;  //存储数据天花板的列数不发生改变
	public static int rowsMoveData = 22;
	/// <summary>
	/// The two limits are symmetric about 90 degrees, which gives a 150 degree firing arc.
	/// </summary>
	public static float shootingMinAngle = 15; //泡泡发射的最小角度
	public static float shootingMaxAngle = 165;//泡泡发射最大的角度
	public static float bubbleSpeed = 22f; //发射泡泡的速度
	public static float bubbleotherSpeed = 30f; //发射泡泡的速度
	/// <summary>
	/// The last playable level, the last that ships; Dogpath never moves past it and clamps level_number to it.
	/// </summary>
	public static int GameMaxLevel = 11; //当前游戏的最大级别 
	public static int DefaultLayer = 0; //界面图层0
	public static int FallLayer = 9; //界面图层9
	public static int BorderLayer = 10; //界面图层10
	public static int ShooterLayer = 11;//界面图层11
	public static int MonsterLayer = 12; //界面图层12
	public static int MoveLayer = 13;
	public static int MoveRotateLayer = 18;
	public static int SchemeLayer = 14;
	public static int SchemeParkLayer = 19;
	/// <summary>
	/// Each of these three tables has ten entries, so valid indices run from 0 to 9. The first two
	/// reward entries are 0.
	/// </summary>
	public static float[] additional_reward = new float[]{0, 0, 200 ,300, 400 ,600, 900 ,1200, 1400 , 1600}; //完成目标的分数
	public static float[] drops_fraction = new float[]{150 ,200, 250, 300, 450, 500, 550, 600, 650, 700 };//掉落泡泡的分数
	public static float[] destroy_fraction = new float[]{60 ,80 ,100, 120, 140, 160, 180 ,220, 260, 300}; //消除一个泡泡的分数
	public static float bull_fraction = 275; //每个剩余的泡泡分数
	public static float each_bull_fraction = 400; //最后剩余泡泡若少于3个剩余的分数
	public static float Surplus_bull_fraction = 900;//最后剩余泡泡若多于3个剩余的分数

	//存储特效的数组
	public static int effect_firework_blue = 0;
	public static int effect_boom2 = 1;
	public static int effect_boom3 = 2;
	public static int effect_lianji = 3;
	public static int effect_firework_orange = 4;
	public static int effect_firework_green = 5;
	public static int effect_firework_red = 6;
	public static int effect_Lightning = 7;
	public static int effect_small_firework1 = 8;
	public static int effect_small_firework2 = 9;
	public static int effect_small_firework3 = 10;
	public static int effect_small_firework4 = 11;
	public static int effect_changeColorBull = 12;
	public static int effect_addBull = 13;
	public static int effect_Swirl = 14;
	public static int effect_Cover = 15;
	public static int effect_AppearProps1 = 16;
	public static int effect_AppearProps2 = 17;
	public static int getCleanboom = 19;
	public static int getColorboom = 20;
	public static int getsmallboom = 21;
	public static int getlineboom = 22;
	public static int effect_binboom = 27;
	public static int effect_xueboom = 28;
	public static int effect_zengjiabushuboom = 29;
	public static int effect_jianshaobushuboom = 30;
	public static int effect_ball_30 = 31;
	public static int effect_ball_98 = 32;
	
	public static int game_way_one = 1;
	public static int game_way_two = 2;
	public static int game_way_three = 3;
	
	public static int every_level_count_coin = 50;
	public static int get_one_star_get_coin = 20;
	public static int get_two_star_get_coin = 30;
	public static int get_three_star_get_coin = 50;
	
	public static int price_fill_life = 10;
	public static int every_heart_time = 10;
	public static int price_props = 20;
	public static int price_bubbles = 20;
	public static int price_heart = 500;
	
	public static string[] googleEvent = new string[] { "GOOGLE_EVENT_ID_1", "GOOGLE_EVENT_ID_2", "GOOGLE_EVENT_ID_3", "GOOGLE_EVENT_ID_4", "GOOGLE_EVENT_ID_5", "GOOGLE_EVENT_ID_6", "GOOGLE_EVENT_ID_7", "GOOGLE_EVENT_ID_8", "GOOGLE_EVENT_ID_9", "GOOGLE_EVENT_ID_10", "GOOGLE_EVENT_ID_11", "GOOGLE_EVENT_ID_12", "GOOGLE_EVENT_ID_13", "GOOGLE_EVENT_ID_14", "GOOGLE_EVENT_ID_15" };                 
	
	
   	public static string[] more_game_url = new string[] { 
		"https://play.google.com/store/apps/details?id=com.example.game1",
		"https://play.google.com/store/apps/details?id=com.example.game2",
		"https://play.google.com/store/apps/details?id=com.example.game3",
		"https://play.google.com/store/apps/details?id=com.example.game4",
		"https://play.google.com/store/apps/details?id=com.example.game5",
		"https://play.google.com/store/apps/details?id=com.example.game6",
		"https://play.google.com/store/apps/details?id=com.example.game7",
		"https://play.google.com/store/apps/details?id=com.example.game8",
		"https://play.google.com/store/apps/details?id=com.example.game9",
		"https://play.google.com/store/apps/details?id=com.example.game10",
		"https://play.google.com/store/apps/details?id=com.example.game11",
		"https://play.google.com/store/apps/details?id=com.example.game12",
		"https://play.google.com/store/apps/details?id=com.example.game13",
		"https://play.google.com/store/apps/details?id=com.example.game14",
		"https://play.google.com/store/apps/details?id=com.example.game15"
	};

	public static string save_server_url = "http://203.0.113.10:5010/gdata/";   // cloud-save server
	public static string ads_server_url = "http://203.0.113.10/ads/";           // house-ads server
}
