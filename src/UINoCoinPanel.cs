/*
 * Closes the not-enough-coins popup in one of three ways. ClickEvent also cancels the pending
 * purchase through BubbleManager, Close only closes, and WatchTv opens the ads popup.
 */
using UnityEngine;

public class UINoCoinPanel : MonoBehaviour
{
    public Ricimi.SceneTransition SceneSet;
    public Ricimi.Popup PopSet;
    public AudioClip CloseSound;
    public AudioClip ButtonClick;
    public void ClickEvent()
    {
        Singleton<AudioManager>.Instance.PlaySound(CloseSound);
        PopSet.Close();
        // The scene check limits the BubbleManager lookup and cancel to MainPlayScene.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainPlayScene")
        {
            BubbleManager bullemanage = FindObjectOfType<BubbleManager>();
            bullemanage.CancerPlayBuy();
        }
    }

    public void Close()
    {
        Singleton<AudioManager>.Instance.PlaySound(CloseSound);
        PopSet.Close();
    }

    public void WatchTv()
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);
        PopSet.Close();
        Singleton<GameDataManager>.Instance.SpawnPanel("AdsPopup");
    }
}
