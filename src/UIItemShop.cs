/*
 * Sells two coin-priced items during play. Each buy method compares the saved coin count with
 * G.price_props. On success it asks BubbleManager to add one item while passing the negated price,
 * records in Commondata.BuyColor which item was bought, and spawns the result panel. Every path,
 * whether success, shortage or Close, sets bgein_time back to true and closes this Popup.
 */
using UnityEngine;

public class UIItemShop : MonoBehaviour
{
    private BubbleManager bullemanage;
    private MadLevelManager.MainLayerManager layermanager;
    private Ricimi.Popup PopSet;
    public AudioClip CloseSound;
    public AudioClip ButtonClick;
    public AudioClip StartCound;
    private void Start()
    {
        bullemanage = FindObjectOfType<BubbleManager>();
        layermanager = FindObjectOfType<MadLevelManager.MainLayerManager>();
        PopSet = GetComponent<Ricimi.Popup>();
        Singleton<AudioManager>.Instance.PlaySound(StartCound);
    }

    //吹泡泡
    public void Plan_buy_Clean()
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);
        int coins = Singleton<GameDataManager>.Instance.getCoinCountNumber();
        // Equal coins are enough: with 100 coins and a price of 100 the purchase goes through.
        if (coins >= G.price_props)
        {
            bullemanage.ChangeCleanBallNum(1, -G.price_props);
            // Set before SpawnPanel so the result panel reads false in its Start and shows the
            // Clean child.
            Commondata.BuyColor = false;
            Singleton<GameDataManager>.Instance.SpawnPanel("ItemShopResult");
            layermanager.bgein_time = true;
            PopSet.Close();
        }
        else
        {
            // The shortage path also sets bgein_time before opening the no-coin popup.
            layermanager.bgein_time = true;
            PopSet.Close();
            Singleton<GameDataManager>.Instance.SpawnPanel("NoCoinPopupSimple");
        }
    }

    //换盘子
    public void Plan_buy_clour()
    {
        Singleton<AudioManager>.Instance.PlaySound(ButtonClick);
        int coins = Singleton<GameDataManager>.Instance.getCoinCountNumber();
        if (coins >= G.price_props)
        {
            bullemanage.ChangeClourBallNum(1, -G.price_props);
            Commondata.BuyColor = true;
            Singleton<GameDataManager>.Instance.SpawnPanel("ItemShopResult");
            layermanager.bgein_time = true;
            PopSet.Close();
        }
        else
        {
            layermanager.bgein_time = true;
            PopSet.Close();
            Singleton<GameDataManager>.Instance.SpawnPanel("NoCoinPopupSimple");
        }
    }

    public void Close()
    {
        Singleton<AudioManager>.Instance.PlaySound(CloseSound);
        layermanager.bgein_time = true;
        PopSet.Close();
    }
}
