using UnityEngine;
using System;

public class InternalAd : MonoBehaviour
{
#region Events
    /// <summary>
    /// All six events start with an empty delegate, so they can be raised without a null check even
    /// when nothing outside subscribes.
    /// </summary>
    public static event Action<string> OnVersionLoaded = delegate { };
    public static event Action<string> OnListAdsLoaded = delegate { };
    public static event Action<string> OnFullAdsLoaded = delegate { };
    public static event Action<string> OnBannerAdsLoaded = delegate { };
    public static event Action<string> OnNativeAdsLoaded = delegate { };
    public static event Action<string> OnServerAdsUpdate = delegate { };
#endregion

    #region public properties & methods
    /// <summary>
    /// This is the version parsed from the packaged version bundle. It stays 0 until the local load
    /// started by InternalAdsVersion has completed.
    /// </summary>
    public static int AdsVersion
    {
        get
        {
            return InternalAdManager.Instance.AdsVersion;
        }
    }

    /// <summary>
    /// Init the SDK with load update time.
    /// THIS SHOULD BE CALL ON START OF APPLICATION
    /// </summary>
    /// <param name="second">Update time of ADs</param>
    public static void Init(int second)
    {
        InternalAdManager.Instance.Init(second);
    }

    /// <summary>
    /// Load ADs from server or assets
    /// USE IT ON SPLASH
    /// </summary>
    public static void InternalAdsVersion()
    {
        // Removing before adding keeps one handler per manager event however often these methods
        // are called, so each result is forwarded once.
        InternalAdManager.OnVersionLoaded -= OnAdsVersionLoadedListner;
        InternalAdManager.OnVersionLoaded += OnAdsVersionLoadedListner;
        InternalAdManager.OnServerAdsUpdate -= OnServerAdsUpdateListner;
        InternalAdManager.OnServerAdsUpdate += OnServerAdsUpdateListner;
        InternalAdManager.Instance.LoadVersion();
    }

    /// <summary>
    /// Load ADs from server or assets
    /// </summary>
    public static void CreateAdBanner()
    {
        InternalAdManager.OnBannerAdsLoaded -= OnBannerLoadedListner;
        InternalAdManager.OnBannerAdsLoaded += OnBannerLoadedListner;
        InternalAdManager.Instance.CreateAdBanner();
    }

    /// <summary>
    /// Load ADs from server or assets
    /// USE IT ON MENU PAGE
    /// </summary>
    public static void LoadListAds()
    {
        InternalAdManager.OnListAdsLoaded -= OnListAdsLoadedListner;
        InternalAdManager.OnListAdsLoaded += OnListAdsLoadedListner;
        InternalAdManager.Instance.LoadListAds();
    }

    /// <summary>
    /// Load ADs from server or assets
    /// </summary>
    public static void LoadFullAds()
    {
        InternalAdManager.OnFullAdsLoaded -= OnFullAdsLoadedListner;
        InternalAdManager.OnFullAdsLoaded += OnFullAdsLoadedListner;
        InternalAdManager.Instance.LoadFullAds();
    }

    /// <summary>
    /// Load ADs from server or assets
    /// </summary>
    public static void LoadNativeAds()
    {
        InternalAdManager.OnNativeAdsLoaded -= OnNativeAdsLoadedListner;
        InternalAdManager.OnNativeAdsLoaded += OnNativeAdsLoadedListner;
        InternalAdManager.Instance.LoadNativeAds();        
    }

    /// <summary>
    /// SHOW IT 1 time Load at first
    /// </summary>
    public static void ShowListAds()
    {
        InternalAdManager.Instance.ShowListAds();
    }

    /// <summary>
    /// CHECK IF FULL ADS ARE LOADED
    /// USE IT TO SHOW ADS: InternalAd.IsFullAdsLoaded()        
    /// </summary>
    /// <returns>bool</returns> 
    public static bool IsFullAdsLoaded()
    {
        return InternalAdManager.Instance.IsFullAdsLoaded();
    }
	
	/// <summary>
    /// USE IT TO SHOW ADS: InternalAd.ShowFullAds();
    /// </summary>
    public static void ShowFullAds()
    {
        InternalAdManager.Instance.ShowFullAds();
    }

    /// <summary>
    /// USE IT TO SHOW ADS 
    /// EXAMPLE: InternalAd.ShowBannerAds(TextAnchor.UpperRight);        
    /// </summary>
    public static void ShowBannerAds(TextAnchor anchor)
    {
        InternalAdManager.Instance.ShowBannerAds(anchor);
    }

    /// <summary>
    /// USE IT TO HIDE BANNER ADS 
    /// </summary>
    public static void HideBannerAds()
    {
        InternalAdManager.Instance.HideBannerAds();
    }

    /// <summary>
    /// USE IT TO SHOW ADS 
    /// </summary>
    public static void ShowNativeAds(Transform parent)
    {
        InternalAdManager.Instance.ShowNativeAds();
    }

    /// <summary>
    /// USE IT TO SET HOUR OF UPDATE ADS 
    /// </summary>
    public static void SetAdsUpdateTime(int hour)
    {
        InternalAdManager.Instance.AdsUpdateTime = hour * 3600;
    }
    #endregion

#region Private Methods
    /// <summary>
    /// These forwarders relay the manager's string unchanged, which is "ERROR:" plus the message
    /// when a load fails.
    /// </summary>
    static void OnAdsVersionLoadedListner(string str)
    {
       Debug.Log(" InternalAd  OnAdsVersionLoadedListner ");
       OnVersionLoaded(str);
    }
    static void OnListAdsLoadedListner(string str)
    {
       Debug.Log(" InternalAd  OnListAdsLoadedListner ");
       OnListAdsLoaded(str);
    }
    static void OnFullAdsLoadedListner(string str)
    {
       Debug.Log(" InternalAd  OnFullAdsLoadedListner ");
       OnFullAdsLoaded(str);
    }
    static void OnBannerLoadedListner(string str)
    {
       Debug.Log(" InternalAd  OnBannerLoadedListner ");
       OnBannerAdsLoaded(str);
    }
    static void OnNativeAdsLoadedListner(string str)
    {
       Debug.Log(" InternalAd  OnNativeAdsLoadedListner ");
       OnNativeAdsLoaded(str);
    }
    static void OnServerAdsUpdateListner(string str)
    {
       Debug.Log(" InternalAd  OnNativeAdsLoadedListner ");
       OnServerAdsUpdate(str);
    }
#endregion
}
