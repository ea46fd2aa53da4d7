/*
 * Quit-confirmation popup during play. Start shows LostLife when BubbleManager.costCoin is true.
 * Continue resumes by setting bgein_time and closing, and Exit removes the ads view, closes and
 * runs the scene transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuitPanel : MonoBehaviour
{
    private BubbleManager bullemanage;
    private MadLevelManager.MainLayerManager layerManager;
    public Ricimi.Popup PopSet;
    public Ricimi.SceneTransition SceneTrans;
    public GameObject LostLife;
    public AudioClip Clip;
    private void Start()
    {
        bullemanage = FindObjectOfType<BubbleManager>();
        layerManager = FindObjectOfType<MadLevelManager.MainLayerManager>();
        if (bullemanage.costCoin)
        {
            LostLife.SetActive(true);
        }
    }

    public void Continue()
    {
        Singleton<AudioManager>.Instance.PlaySound(Clip);
        layerManager.bgein_time = true;
        PopSet.Close();
    }

    public void Exit()
    {
        Singleton<AudioManager>.Instance.PlaySound(Clip);
        // The ads view is removed before the scene transition starts.
        bullemanage.DestroyAdsView();
        PopSet.Close();
        SceneTrans.PerformTransition();
    }
}
