/*
 * Runs a lives shop popup that shows up to five hearts and a countdown to the next heart, and lets
 * the player buy a heart for 100 coins. Hearts, remaining time and coins are all read from and
 * written to GameDataManager. LivesNumber caches the heart count last drawn, so Update redraws the
 * hearts only when that count changes, while the countdown text is rebuilt every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

public class ShopLives : MonoBehaviour
{
    public Popup PopSet;//UI弹窗
    public GameObject[] GrayLives;    //心(小)
    public Text NextLife;                 //下一心到来时间
    int number = 0;                         //总时间
    public AudioClip StartSound;     //开始声音 
    public AudioClip ButtonSound;         //选择按钮声音
    public AudioClip CloseSound;        //关闭声音
    private int LivesNumber = 0;          //生命心数量
    private string heart_time_fen = "00";//分钟
    private string heart_time_miao = "00";//秒
    void Start()
    {
        Singleton<AudioManager>.Instance.PlaySound(StartSound);  //播放声音
        InitLives();//获取生命和时间
        // With five hearts the countdown starts at 00:00; Update keeps it there while the
        // remaining time is 0.
        if (LivesNumber == 5)
        {
            NextLife.text = "00:00";
        }
    }
    /// <summary>
    /// Slots at index heartNumber and above are switched on and the rest off. For example, 3 hearts
    /// with five slots activates slots 3 and 4. The count is then cached in LivesNumber.
    /// </summary>
    void InitLives()
    {
        int heartNumber = Singleton<GameDataManager>.Instance.getHeartNumber();
        for (int i = 0; i < GrayLives.Length; i++)
        {
            if (i >= heartNumber)
            {
                GrayLives[i].SetActive(true);
            }
            else
            {
                GrayLives[i].SetActive(false);
            }
        }
        LivesNumber = heartNumber;
    }
    // Update is called once per frame
    void Update()
    {
        number = Singleton<GameDataManager>.Instance.getSurplusTime();//得到生命是剩余时间
        // A remaining time of 0 means no refill is running: the hearts are refreshed only if they
        // aren't already full, and the countdown reads "00:00".
        if (number == 0)
        {
            if (LivesNumber != 5)
            {
                InitLives();
            }
            NextLife.text = "00:00";
            return;
        }
        int heart_num = Singleton<GameDataManager>.Instance.getHeartNumber();
        int heart_differences_value = 5 - heart_num;//判断生命数量 与 最大生命值之间是否有间距
        // The value read is reduced by 600 seconds for each missing heart beyond the first. For
        // example, 2 hearts with 1500 seconds gives 1500 - 2*600 = 300, shown as 05:00.
        number = number - (heart_differences_value - 1) * 10 * 60;//计算全部时间
        if (LivesNumber != heart_num)//如果生命数量之间有一定的间距那么刷新全部的生命
        {
            InitLives();
        }
        // The units are chosen by size: a day or more shows days:hours, an hour or more shows
        // hours:minutes, a minute or more shows minutes:seconds, and anything less shows
        // 00:seconds. Each part is padded to two digits. Values of two days or more, or below
        // zero, match no branch and keep the previous parts. For example, 3725 gives 01 hours and
        // 125/60 = 2 minutes, so the text reads 01:02.
        if (number >= 24 * 3600 && number < 24 * 3600 * 2)//显示时间
        {
            if ((number / (24 * 3600)) >= 10)
            {
                heart_time_fen = ((number / (24 * 3600)) / 10) + "" + (((number / (24 * 3600)) % 10)) + "";
            }
            else
            {
                heart_time_fen = "0" + (number / (24 * 3600)) + "";
            }
            number = number % (24 * 3600);
            number = number / 3600;
            if (number >= 10)
            {
                heart_time_miao = (number / 10) + "" + ((number % 10)) + "";
            }
            else
            {
                heart_time_miao = "0" + (number) + "";
            }
        }
        else if (number >= 3600 && number < 24 * 3600)
        {
            if ((number / 3600) >= 10)
            {
                heart_time_fen = ((number / 3600) / 10) + "" + (((number / 3600 % 10))) + "";
            }
            else
            {
                heart_time_fen = "0" + (number / 3600) + "";
            }
            number = number % 3600;
            number = number / 60;
            if (number >= 10)
            {
                heart_time_miao = (number / 10) + "" + ((number % 10)) + "";
            }
            else
            {
                heart_time_miao = "0" + (number) + "";
            }
        }
        else if (number >= 60 && number < 3600)
        {
            if ((number / 60) >= 10)
            {
                heart_time_fen = ((number / 60) / 10) + "" + (((number / 60 % 10))) + "";
            }
            else
            {
                heart_time_fen = "0" + (number / 60) + "";
            }
            number = number % 60;
            if (number >= 10)
            {
                heart_time_miao = (number / 10) + "" + ((number % 10)) + "";
            }
            else
            {
                heart_time_miao = "0" + ((number % 60)) + "";
            }
        }
        else if (number >= 0 && number < 60)
        {
            heart_time_fen = "00";
            if (number >= 10)
            {
                heart_time_miao = (number / 10) + "" + ((number % 10)) + "";
            }
            else
            {
                heart_time_miao = "0" + (number) + "";
            }
        }
        NextLife.text = heart_time_fen + ":" + heart_time_miao;
    }
    public void BuyLife()//购买生命
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonSound);
        int coinNumber = Singleton<GameDataManager>.Instance.getCoinCountNumber();//获取导金币数量
        // Below 100 coins the click sound plays and nothing else happens. Otherwise one heart is
        // added, 100 coins are taken, and the hearts are redrawn at once.
        if (coinNumber < 100)
        {
            return;
        }
        else
        {
            Singleton<GameDataManager>.Instance.AddHeartNumber(1);//添加生命
            Singleton<GameDataManager>.Instance.AddCoinNumber(-100);//扣取金币值
            InitLives();
        }
    }
    public void Close()//关闭
    {
        Singleton<AudioManager>.Instance.PlaySound(CloseSound);
        PopSet.Close();
    }
}
