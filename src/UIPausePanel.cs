/*
 * Pause popup that shows the current level, for example Level 12 paused. UpPause closes it and
 * sets bgein_time to true, while Back closes it and opens the alert popup without resuming.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPausePanel : MonoBehaviour
{
    public Ricimi.Popup PopSet;
    public AudioClip ButtonClick;
    public AudioClip StartSound;
    public AudioClip CloseSound;
    public Text LevelText;
    private void Start()
    {
        Singleton<AudioManager>.Instance.PlaySound(StartSound);
        LevelText.text = "Level " + Commondata.level_number.ToString() + " paused";
    }

    public void UpPause()
    {
        Singleton<AudioManager>.Instance.PlaySound(CloseSound);
        PopSet.Close();
        MadLevelManager.MainLayerManager manager = FindObjectOfType<MadLevelManager.MainLayerManager>();
        manager.bgein_time = true;
    }

    public void Back()
    {
        PopSet.Close();
        Singleton<GameDataManager>.Instance.SpawnPanel("AlertPopup");
    }
}
