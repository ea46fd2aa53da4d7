/*
 * A test screen for the internal ad system. On start it clears saved preferences, initialises
 * InternalAd with an interval and asks for the ads version. Once a version arrives without an
 * error, it starts loading banner, full-screen, list and native ads and writes each load state
 * into its own label. Buttons show or hide ads, load banners directly through RunScript from
 * packed assets or the server, set the update time and switch scenes. Every handler added to
 * InternalAd is removed in OnDestroy.
 */
using UnityEngine;

public class TestUI : MonoBehaviour
{
    BannerAd banner;
    public Transform NativeAdsParent;
    public UILabel versionLbl;
    public UILabel serverAdsUpdate;
    public UILabel listState;
    public UILabel fullState;
    public UILabel bannerState;
    public UILabel nativeState;

    void Start()
    {
        // Deletes every saved PlayerPrefs key, including keys other components may have stored, on
        // each start.
        PlayerPrefs.DeleteAll();
        // The expression evaluates to 259200, which is three days counted in seconds.
        InternalAd.Init(3 * 24 * 60 * 60);
        // Handlers are attached before InternalAdsVersion is called, so a reply raised during that
        // call still reaches them.
        InternalAd.OnVersionLoaded += OnAdsVersionLoaded;
        InternalAd.OnServerAdsUpdate += OnServerAdsUpdate;
        InternalAd.InternalAdsVersion();
    }

    void OnAdsVersionLoaded(string str)
    {
        versionLbl.text = str;

        // Any reply containing "ERROR" stops here, so no ad loads start and the state labels keep
        // their old text.
        if (str.Contains("ERROR"))
            return;

        listState.text = "Loading";
        fullState.text = "Loading";
        bannerState.text = "Loading";
        nativeState.text = "Loading";

        // Each load is paired with the event that writes its state string into the matching label.
        InternalAd.CreateAdBanner();
        InternalAd.OnBannerAdsLoaded += OnBannerAdsLoaded;

        InternalAd.LoadFullAds();
        InternalAd.OnFullAdsLoaded += OnFullAdsLoaded;

        InternalAd.LoadListAds();
        InternalAd.OnListAdsLoaded += OnListAdsLoaded;

        InternalAd.LoadNativeAds();
        InternalAd.OnNativeAdsLoaded += OnNativeAdsLoaded;


    }

    void OnBannerAdsLoaded(string str)
    {
        bannerState.text = str;
    }

    void OnListAdsLoaded(string str)
    {
        listState.text = str;
    }
    void OnFullAdsLoaded(string str)
    {
        fullState.text = str;
    }
    void OnNativeAdsLoaded(string str)
    {
        nativeState.text = str;
    }
    void OnServerAdsUpdate(string str)
    {
        serverAdsUpdate.text = str;
        LoadFromServer = true;
    }

    bool LoadFromServer;
    #region public
    public void ShowFullAds()
    {
        InternalAd.ShowFullAds();
    }

    public void ShowListAds()
    {
        InternalAd.ShowListAds();
    }

    public void CloseBannerAds()
    {
        InternalAd.HideBannerAds();
    }

    public void ShowNativeAds()
    {
        InternalAd.ShowNativeAds(NativeAdsParent);
    }

    public void ShowBannerAds()
    {
        InternalAd.ShowBannerAds(TextAnchor.UpperLeft);
    }

    public void ShowBannerAds1()
    {
        InternalAd.ShowBannerAds(TextAnchor.LowerCenter);
    }
    #endregion
    public void ShowBannerLowerAdsFromWeb()
    {
        // Looks for any BannerAd in the scene. If none exists, RunScript downloads the banner
        // bundle and shows it at the anchor; otherwise the existing banner picks a new random
        // variant and moves.
        banner = FindObjectOfType<BannerAd>();
        if (!banner)
        {
            RunScript.Instance.LoadBannerAssetPrefabFromWeb(TextAnchor.LowerCenter);
        }
        else
        {
            banner.ShowBanner(TextAnchor.LowerCenter);
        }
    }

    public void ShowBannerUpperAdsFromWeb()
    {
        banner = FindObjectOfType<BannerAd>();

        if (!banner)
        {
            RunScript.Instance.LoadBannerAssetPrefabFromWeb(TextAnchor.UpperCenter);
        }
        else
        {
            banner.ShowBanner(TextAnchor.UpperCenter);
        }
    }

    public void ShowBannerLowerAds()
    {
        // Same as the server version, but it loads from the packed assets path.
        banner = FindObjectOfType<BannerAd>();
        if (!banner)
        {
            RunScript.Instance.LoadBannerAssetPrefab(TextAnchor.LowerCenter);
        }
        else
        {
            banner.ShowBanner(TextAnchor.LowerCenter);
        }
    }

    public void ShowBannerUpperAds()
    {
        banner = FindObjectOfType<BannerAd>();

        if (!banner)
        {
            RunScript.Instance.LoadBannerAssetPrefab(TextAnchor.UpperCenter);
        }
        else
        {
            banner.ShowBanner(TextAnchor.UpperCenter);
        }
    }

    public void SetAdsUpdateTime(string hour)
    {
        // int.Parse throws on text that is not a whole number. The parsed value is passed on
        // unchanged.
        InternalAd.SetAdsUpdateTime(int.Parse(hour));
    }

    #region 切换Scene

    public void LoadOtherScene1()
    {
        // Scenes load by name, so both scenes must be listed in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("AdsExample");
    }

    public void LoadOtherScene2()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("AdsExample1");
    }
    #endregion

    void OnDestroy()
    {

        // Removing the handlers keeps InternalAd's events from calling into this component after
        // it is destroyed, for example on a scene change.
        InternalAd.OnVersionLoaded -= OnAdsVersionLoaded;
        InternalAd.OnServerAdsUpdate -= OnServerAdsUpdate;
        InternalAd.OnBannerAdsLoaded -= OnBannerAdsLoaded;
        InternalAd.OnFullAdsLoaded -= OnFullAdsLoaded;
        InternalAd.OnListAdsLoaded -= OnListAdsLoaded;
        InternalAd.OnNativeAdsLoaded -= OnNativeAdsLoaded;
    }
}
