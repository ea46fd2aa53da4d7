// Stand-in for Stan's Assets Google Mobile Ad (AdMob banners and interstitials): ads load only when the host or test gives fill.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
    public TextAnchor anchor;
    public GADBannerSize size;
    public bool IsLoaded { get; private set; }
    public bool ShowOnLoad = true;
    public bool IsOnScreen { get { return IsLoaded && ShowOnLoad; } }
    public event Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };

    public void Show() { ShowOnLoad = true; }
    public void Hide() { ShowOnLoad = false; }

    internal void Loaded()
    {
        IsLoaded = true;
        OnLoadedAction(this);
    }
}

public static class GoogleMobileAd
{
    // Stand-in only: whether the ad network answers loads with an ad (set by the host or test; none by default).
    public static bool fill;
    // Stand-in only: every banner created, and how many interstitials were shown.
    public static List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();
    public static int interstitialsShown;

    public static bool IsInited { get; set; }
    public static bool IsInterstitialReady { get; set; }
    static bool showInterstitialOnLoad;

    public static void Init() { IsInited = true; }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner { anchor = anchor, size = size };
        banners.Add(banner);
        Later.Run(() => { if (fill) banner.Loaded(); });
        return banner;
    }

    public static void StartInterstitialAd()
    {
        showInterstitialOnLoad = true;
        LoadInterstitialAd();
    }

    public static void LoadInterstitialAd()
    {
        Later.Run(() =>
        {
            if (!fill) return;
            IsInterstitialReady = true;
            if (showInterstitialOnLoad)
            {
                showInterstitialOnLoad = false;
                ShowInterstitialAd();
            }
        });
    }

    public static void ShowInterstitialAd()
    {
        if (!IsInterstitialReady) return;
        IsInterstitialReady = false;
        interstitialsShown++;
    }
}
