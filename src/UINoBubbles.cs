/*
 * Handles the popup shown when the player runs out of bubbles, or runs out of time when IsNoBubble
 * is false. The player can pay G.price_bubbles coins, watch a rewarded video, or cancel. Paying
 * and a finished video both call the BubbleManager reset chosen by IsNoBubble and set bgein_time
 * to true. Cancelling instead hands control back through CancerPlayBuy.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UINoBubbles : MonoBehaviour
{
    private BubbleManager bullemanage;
    private MadLevelManager.MainLayerManager layerManager;
    private Ricimi.Popup PopSet;
    public bool IsNoBubble = true;
    public AudioClip StartSound;
    public AudioClip ButtonClick;
    public AudioClip CloseSound;
    private void Start()
    {
        bullemanage = FindObjectOfType<BubbleManager>();
        // Taken from the BubbleManager's own GameObject, so both components must be on the same
        // object.
        layerManager = bullemanage.GetComponent<MadLevelManager.MainLayerManager>();
        PopSet = GetComponent<Ricimi.Popup>();
        Singleton<AudioManager>.Instance.PlaySound(StartSound);
    }

    public void CancelPlanBuy()
    {
        PopSet.Close();
        bullemanage.CancerPlayBuy();
    }

    /// <summary>
    /// 立即购买泡泡
    /// </summary>
    public void Plan_buy_bubbles()
    {
        bullemanage = FindObjectOfType<BubbleManager>();
        int coins = Singleton<GameDataManager>.Instance.getCoinCountNumber();
        if (coins >= G.price_bubbles)
        {
            Singleton<GameDataManager>.Instance.AddCoinNumber(-G.price_bubbles);
            if (IsNoBubble)
            {
                bullemanage.resetbuyBallData();
            }
            else
            {
                bullemanage.resetbuyTimeData();
            }
            layerManager.bgein_time = true;
            Singleton<AudioManager>.Instance.PlaySound(CloseSound);
            PopSet.Close();
        }
        else
        {
            // A shortage closes this popup without setting bgein_time and leaves the next step to
            // the no-coin popup.
            PopSet.Close();
            Singleton<GameDataManager>.Instance.SpawnPanel("NoCoinPopup");
        }
    }

    public void BuyBubbleReward()
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);
        bullemanage.DestroyAdsView();
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResultBuy };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // If no video is ready, nothing is granted. Ads are initialized when supported and not
            // yet started, and the player has to tap again.
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                Advertisement.Initialize(Advertisement.gameId);
            }
        }
    }

    private void HandleShowResultBuy(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video grants the reset. Skipped or failed views only log and leave
            // the popup open.
            case ShowResult.Finished:
                PopSet.Close();
                BuyBubbleAgain();
                layerManager.bgein_time = true;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    //重新购买一个泡泡 重置泡泡相关数据
    private void BuyBubbleAgain()
    {
        if (IsNoBubble)
        {
            bullemanage.resetbuyBallData();
        }
        else
        {
            bullemanage.resetbuyTimeData();
        }
    }
}
