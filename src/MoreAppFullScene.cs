/*
 * Full-screen ad panel that, on enable, turns off the scene's EventSystem and shows one of its ad
 * objects in rotation, using a counter saved in PlayerPrefs; closing or disabling it turns the
 * EventSystem back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreAppFullScene : MonoBehaviour {

    public GameObject[] AdsObj;
    GameObject _eventsys;

    void OnEnable(){
        _eventsys = GameObject.Find("EventSystem");
        if(_eventsys != null){
            _eventsys.SetActive(false);
        }
        ShowAds();
    }

    /// <summary>
    /// With three objects: saved 0 shows index 0 and saves 1, then 1 shows index 1, then 2 reaches
    /// the last index, shows it and resets to 0. AdsObj needs at least one entry.
    /// </summary>
    public void ShowAds()
    {
        int curIndex = PlayerPrefs.GetInt("ShowFullAds", 0);
        foreach (var item in AdsObj)
        {
            item.SetActive(false);
        }
        if(curIndex >= AdsObj.Length-1){
            PlayerPrefs.SetInt("ShowFullAds", 0);
            AdsObj[AdsObj.Length-1].SetActive(true);
        }else{
            PlayerPrefs.SetInt("ShowFullAds",curIndex+1);
            AdsObj[curIndex].SetActive(true);
        }
    }


    public void ButtonClick(string str)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + str);
    }

    /// <summary>
    /// Builds an Android ACTION_VIEW intent for a market URI and starts it from Unity's current
    /// activity; it only works on Android.
    /// </summary>
    public void openMarket(string package)
	{
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + package);

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_VIEW"), uriObject);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}

    public void CloseFullPanel()
    {
        if (_eventsys != null)
        {
            _eventsys.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the EventSystem even when the panel is disabled without CloseFullPanel.
    /// </summary>
    private void OnDisable()
    {
        if (_eventsys != null)
        {
            _eventsys.SetActive(true);
        }
    }
}
