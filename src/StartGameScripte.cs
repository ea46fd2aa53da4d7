/*
 * Drives the start screen. On start it keeps the screen awake, loads the music and sound settings
 * from PlayerPrefs into Commondata, starts background music and initializes ads. Buttons call the
 * public methods to load the game scene, open links, share, show settings or quit. Pressing Escape
 * opens the exit panel. The notification toggle is stored in PlayerPrefs with 0 meaning on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class StartGameScripte : MonoBehaviour
{
    public AudioClip uibgclip;//背景音乐
    public AudioClip start_click;//播放音乐
    public AudioClip button_click;//按钮接收音乐
    public GameObject panel_exit;//退出面板
    public GameObject panel_setting;//设置面板
    //推送开关
    public Toggle nitiToggle;
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //添加声音
        Commondata.game_music = PlayerPrefs.GetInt("Paopao_music", 1);
        Commondata.game_sound = PlayerPrefs.GetInt("Paopao_Sound", 1);
        Singleton<AudioManager>.Instance.PlayMusic(uibgclip, 1);
        Singleton<AdsManager>.Instance.Init();
        Resources.UnloadUnusedAssets();
    }
    public void ShowMore()
    {
        Singleton<AudioManager>.Instance.PlaySound(button_click);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio");
    }
    public void Share()
    {
        Singleton<AudioManager>.Instance.PlaySound(button_click);
        // The share text gives the stored level number plus one as the stage.
        UM_ShareUtility.ShareMedia("Share to Friends", "I found a Cool Bubble Game,the link is " + Commondata.googleShareUrl + ", I was on " + (Singleton<GameDataManager>.Instance.getLevelNumber() + 1) + " Stage. Wish play with you.Come join me!");//添加分享
    }
    // Update is called once per frame
    void Update()
    {
        // GetKey stays true on every frame the key is held, and the activeSelf check stops the
        // panel being re-activated each of those frames.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!panel_exit.activeSelf)
            {
                panel_exit.SetActive(true);
            }
        }
    }
    public void StartButton()//开始游戏
    {
        Singleton<AudioManager>.Instance.PlaySound(start_click);
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("MainMenuScene");
    }
    public void GameExit()//退出游戏
    {
        Singleton<AudioManager>.Instance.PlaySound(button_click);
        Application.Quit();
    }
    public void ExitPanelClose()//取消退出游戏
    {
        Singleton<AudioManager>.Instance.PlaySound(button_click);
        panel_exit.SetActive(false);
    }
    public void MoreOpenGameUrl(string tag)
    {
        // The tag is a string supplied by the button and is parsed as an index into
        // G.more_game_url; a non-numeric tag makes int.Parse throw.
        Application.OpenURL(G.more_game_url[int.Parse(tag)]);
    }
    public void ShowSetting()//显示设置界面
    {
        panel_setting.SetActive(true);
        Singleton<AudioManager>.Instance.PlaySound(button_click);
        // A missing "NativeNotification" key reads as 0, so the toggle starts on; Notification
        // writes back the same 0-for-on mapping.
        if (PlayerPrefs.GetInt("NativeNotification") == 0)
        {
            nitiToggle.isOn = true;
        }
        else
        {
            nitiToggle.isOn = false;
        }
    }
    //推送开关
    public void Notification()
    {
        if (nitiToggle.isOn)
        {
            PlayerPrefs.SetInt("NativeNotification", 0);
        }
        else
        {
            PlayerPrefs.SetInt("NativeNotification", 1);
        }
    }
    public void PlaySpecialSound(AudioClip clip)
    {
        // A null clip is skipped, so a button can call this without a clip assigned.
        if (clip != null)
        {
            Singleton<AudioManager>.Instance.PlaySound(clip);
        }
    }

}
