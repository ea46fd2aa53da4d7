/*
 * Runs the level-failed popup. On start it plays the opening, rain and lose sounds, mutes the
 * Blood source when sound is off, and shows the level and score from Commondata. Retry only plays
 * a click and resumes music. BackToMenu stops the music, removes the ad view, closes the popup and
 * starts the scene transition.
 */
using UnityEngine;
using UnityEngine.UI;
using Ricimi;

public class UIFailedPanel : MonoBehaviour {

    public SceneTransition SceneSet;//过度场景动画
    public Popup PopSet;//失败弹出动画
    public Text LevelText;//等级数值
    public Text ScoreText;//分数数值
    public AudioSource Blood;
    public AudioClip ButtonClick;//点击声音
    public AudioClip StartSound;//开始声音
    public AudioClip Rain;//下雨声音
    public AudioClip Lose;//失败声音

    // Use this for initialization
    void Start () {

        Singleton<AudioManager>.Instance.PlaySound(StartSound);//播放UI开始声音
        Singleton<AudioManager>.Instance.PlayMusic(Rain,1);//播放下雨声音
        Singleton<AudioManager>.Instance.PlaySound(Lose);//播放失败声音
       
        // A game_sound of 0 means sound is off. Blood is a separate AudioSource that AudioManager
        // doesn't play, so it is muted here directly.
        if (Commondata.game_sound == 0)
            Blood.mute = true;

        LevelText.text = "Level " + Commondata.level_number.ToString();
        ScoreText.text = Commondata.current_Fraction.ToString();
        
    }
	
    public void Retry()//重试
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);//播放按钮点击声音
        Singleton<AudioManager>.Instance.UnpauseMusic();//取消声音暂停
    }
    public void BackToMenu()//返回主菜单
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);//播放按钮点击声音
        Singleton<AudioManager>.Instance.stopMusic();//停止背景声音
        // A BubbleManager must be in the scene: FindObjectOfType returns null when there is none,
        // and the next line would then throw.
        BubbleManager manager = GameObject.FindObjectOfType<BubbleManager>();
        manager.DestroyAdsView();
        PopSet.Close();//隐藏失败界面
        SceneSet.PerformTransition();//过度动画
    }
}
