/*
 * One entry in an app list. It shows an icon and a name that are set from outside, and its install
 * button opens the store details page for the stored package id. The fields must be filled before
 * Start, since Start copies them to the widgets.
 */
using UnityEngine;

public class ListItem : MonoBehaviour
{
    public UI2DSprite icon;
    public UILabel appLabel;

    [HideInInspector]
    public Sprite iconSprite;
    [HideInInspector]
    public string appname;
    [HideInInspector]
    public string packagename;
    public GameObject installbutton;

    void Start()
    {
        // Assigns onClick rather than adding to it, so any earlier click handler on that button is
        // replaced.
        UIEventListener.Get(installbutton).onClick = installButtonClick;
        initItem();
    }


    /// <summary>
    /// Can be called again after changing iconSprite or appname to refresh the widgets.
    /// </summary>
    public void initItem()
    {
        icon.sprite2D = iconSprite;
        appLabel.text = appname;
    }

    public void installButtonClick(GameObject button)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packagename);
    }

    /// <summary>
    /// Uses the same Android market-intent route as AdsTest.openMarket, while the install button
    /// uses the web URL instead.
    /// </summary>
    public void openMarket(string package)
    {

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + package);
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

}
