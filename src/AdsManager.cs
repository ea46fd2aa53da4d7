/*
 * Manages Google mobile ads behind a singleton. Init prepares the plugin, one bottom-centred
 * banner and an interstitial, and the other methods show or hide them. Init should run first,
 * since HideBanner and ShowBanner work on the banner field it fills.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class AdsManager : Singleton<AdsManager>
{
    private GoogleMobileAdBanner banner;
    
    
    public void Init()
    {
        if(GoogleMobileAd.IsInited == false)
        {
            GoogleMobileAd.Init();
        }
        
        if( banner == null)
        {
            banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
            banner.OnLoadedAction += OnBannerLoad;
        }

        //See Full Page ads ...
        if (GoogleMobileAd.IsInterstitialReady == false)
        {
            GoogleMobileAd.StartInterstitialAd();
            GoogleMobileAd.LoadInterstitialAd();
        }
    }

    /// <summary>
    /// Runs when the banner loads. Outside the scene named MainMenuScene it unsubscribes itself and
    /// hides the banner, so later loads no longer pass through here.
    /// </summary>
    void OnBannerLoad( GoogleMobileAdBanner banner )
    {
        if (SceneManager.GetActiveScene().name != "MainMenuScene")
        {
            banner.OnLoadedAction -= OnBannerLoad;
            banner.Hide();
        }
       
    }
	
    public void HideBanner()
    {
        if(banner != null)
        {
            banner.Hide();
        }
    }

    public void ShowBanner()
    {
        if (banner != null)
        {
            banner.Show();
        }
        else
        {
            // A banner made here gets no load handler, unlike the one Init creates.
            banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
        }
    }

    public void ShowInterstitialAd()
    {
        if (GoogleMobileAd.IsInterstitialReady == true)
        {
            GoogleMobileAd.ShowInterstitialAd();

            Commondata.isAdsShowed = true;
        }
        else
        {
            // Not ready yet, so a fresh interstitial is requested for a later call to show.
            GoogleMobileAd.StartInterstitialAd();
            GoogleMobileAd.LoadInterstitialAd();
        }
    }
}
