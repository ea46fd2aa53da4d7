/*
 * Opens an app's store details page for a package id, either as a web URL or through an Android
 * market intent, and hides its own GameObject when closed.
 */
using UnityEngine;

public class AdsTest : MonoBehaviour
{
    public void ButtonClick(string str)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + str);
    }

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

    public void CloseBtn()
    {
        this.gameObject.SetActive(false);
    }
}
