/*
 * Lazily creates one persistent manager that downloads ad prefabs from asset bundles, keeps them
 * hidden under a parent transform and activates them on request. LoadVersion runs first: it reads
 * a packaged or remote version number into the "AdsVersion" PlayerPrefs key, and, once the update
 * interval has passed, rechecks the remote version and sets LoadAdsFromServer when it has changed.
 * The Load*Ads methods then pick the packaged or remote bundle path from that key and start
 * LoadAds, which stores the prefab in the field for its type. Once LoadAdsFromServer is set,
 * LoadAds also starts a second pass that only caches the remote bundle under the new version.
 * Results are reported as strings through the static events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class InternalAdManager : MonoBehaviour
{

#region Events
    public static event Action<string> OnVersionLoaded = delegate { };
    public static event Action<string> OnListAdsLoaded = delegate { };
    public static event Action<string> OnFullAdsLoaded = delegate { };
    public static event Action<string> OnBannerAdsLoaded = delegate { };
    public static event Action<string> OnNativeAdsLoaded = delegate { };
    public static event Action<string> OnServerAdsUpdate = delegate { };
    #endregion

    #region Singleton

    //Singleton pattern 
    static InternalAdManager instance = null;
    /// <summary>
    /// Instantiates the "AdsUI" prefab from Resources on first access and uses its
    /// InternalAdManager, adding one if the prefab has none; Awake runs during that Instantiate,
    /// before instance is assigned.
    /// </summary>
    public static InternalAdManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go =  (GameObject)GameObject.Instantiate(Resources.Load("AdsUI"));
                instance = go.GetComponent<InternalAdManager>();
                if(instance == null){
                    instance = go.AddComponent<InternalAdManager>();
                }
            }
            return instance;
        }
    }

    #endregion

    GameObject ListObj;
    GameObject FullObj;
    GameObject BannerObj;
    GameObject NativeObj;

    /// <summary>
    /// Only set from the packaged version file; it is the cache version for non-server bundle
    /// loads.
    /// </summary>
    int _AdsVersion = 0;
    int _UpdateTime = 24;
    static public string PathURL;
    /// <summary>
    /// Set only when the remote version file differs from the stored "ServerAdsVersion"; read by
    /// LoadAds to start the extra server pass.
    /// </summary>
    bool LoadAdsFromServer = false;

    #region public properties

    public int AdsVersion
    {
        get
        {
            return _AdsVersion;
        }
    }

    /// <summary>
    /// True when no server version has been stored yet (key missing or 0); otherwise compares the
    /// seconds since the ticks saved in "AdsLastUpdated" with "TimeOfUpdateAds", default 259200
    /// seconds (three days). A missing timestamp defaults to now, giving about 0 seconds.
    /// </summary>
    public bool CanLoadServer
    {
        get
        {
            if(PlayerPrefs.GetInt("ServerAdsVersion", 0) == 0)
            {
                return true;
            }else {
               return TimeTicksToScened(DateTime.Now.Ticks - Convert.ToInt64(PlayerPrefs.GetString("AdsLastUpdated", DateTime.Now.Ticks  +"") )) >= PlayerPrefs.GetInt("TimeOfUpdateAds", 259200);
            }

        }
    }
    
    public int AdsUpdateTime
    {
        get
        {
            return _UpdateTime;
        }
        // Persists the value to "TimeOfUpdateAds", which CanLoadServer reads as seconds.
        set
        {
            _UpdateTime = value;
            PlayerPrefs.SetInt("TimeOfUpdateAds", value);
            
        }
    }

    #endregion


    void Awake()
    {
        // Points at the assets packed inside the application archive, the jar:file form Android
        // uses for them.
        PathURL = "jar:file://" + Application.dataPath + "!/assets/";
        DontDestroyOnLoad(gameObject);
    }

    public void Init(int second){
        AdsUpdateTime = second;
    }

    /// <summary>
    /// The cache version passed to LoadFromCacheOrDownload decides reuse: a number other than the
    /// cached one forces a new download. The local pass instantiates the main asset, parents it and
    /// stores it inactive; the server pass only fills the cache and raises no event on success.
    /// Errors raise OnAdsLoad with an "ERROR:" prefix in either pass.
    /// </summary>
    IEnumerator LoadAds(string path,AdsType type, Action<string> OnAdsLoad, Transform parentObj,bool isServer = false)
    {

        WWW bundle;
        if (isServer)
        {
            bundle = WWW.LoadFromCacheOrDownload(path, PlayerPrefs.GetInt("ServerAdsVersion", 0));
        }
        else
        {
          bundle = WWW.LoadFromCacheOrDownload(path, _AdsVersion);
        }
        yield return bundle;

        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
            OnAdsLoad("ERROR:" + bundle.error);
        }
        else
        {
            if (!isServer)
            {
                Debug.Log("--not Server------");
                GameObject obj = GameObject.Instantiate(bundle.assetBundle.mainAsset) as GameObject;
                obj.transform.parent = parentObj;
                obj.transform.localScale = Vector3.one;
                obj.SetActive(false);
                switch (type)
                {
                    case AdsType.Banner:
                        BannerObj = obj;
                        break;
                    case AdsType.Full:
                        FullObj = obj;
                        break;
                    case AdsType.List:
                        ListObj = obj;
                        break;
                    case AdsType.Native:
                        NativeObj = obj;
                        break;
                    default:
                        break;
                }
                // Yielding a plain object makes Unity resume on the next frame.
                yield return obj;
            }
            // Unloading with false frees the bundle but leaves the instantiated object alive.
            bundle.assetBundle.Unload(false);

            if (!isServer && LoadAdsFromServer)
            {
                Debug.Log("--LoadAdsFromServer---aaa---");
                StartCoroutine(LoadAds(path,type,OnAdsLoad,parentObj,true));

            }
            if(!isServer){
                OnAdsLoad("Load Success");
            }

        }
    }

    #region  Load version
    
    /// <summary>
    /// A missing "AdsVersion" (-1) means no version was read yet, so the packaged version file is
    /// used; after that the remote one is fetched.
    /// </summary>
    public void LoadVersion(bool isServer = false)
    {
        if (PlayerPrefs.GetInt("AdsVersion", -1) == -1)
        {
            StartCoroutine(LoadAdsVersion(PathURL + "version.assetbundle",isServer));
        }
        else
        {
            StartCoroutine(LoadAdsVersion(G.ads_server_url + "version.assetbundle",isServer));
        }
    }

    IEnumerator LoadAdsVersion(string path,bool isServer = false)
    {

        // When a server version was recorded and differs, it replaces "AdsVersion" so the
        // following cached load uses the newer number as its cache version.
        if (PlayerPrefs.GetInt("AdsVersion", -1) != -1 && PlayerPrefs.GetInt("ServerAdsVersion", 0) != PlayerPrefs.GetInt("AdsVersion", -1))
            {
                PlayerPrefs.SetInt("AdsVersion", PlayerPrefs.GetInt("ServerAdsVersion", 0));
            }

        WWW bundle;
        if (isServer)
        {
            // The server check uses a plain request, bypassing the cache, so the latest version
            // file is always fetched.
            bundle = new WWW(path);
        }
        else
        {
            bundle = WWW.LoadFromCacheOrDownload(path, PlayerPrefs.GetInt("AdsVersion", -1));
        }
        
        yield return bundle;

        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
            OnVersionLoaded("ERROR:" + bundle.error);
        }
        else
        {
            TextAsset asset = GameObject.Instantiate(bundle.assetBundle.mainAsset) as TextAsset;
            if (!isServer)
            {
                // int.Parse throws if the version text is not an integer, ending the coroutine
                // before any event is raised.
                _AdsVersion = int.Parse(asset.text);
                PlayerPrefs.SetInt("AdsVersion", _AdsVersion);
                Debug.Log("Ads Version: " + _AdsVersion);
            }
            else
            {
                Debug.Log("serverVersion = " + asset.text);
                // A changed remote version is stored and flags the next ad loads to refresh from
                // the server; either way OnServerAdsUpdate reports the outcome.
                if(PlayerPrefs.GetInt("ServerAdsVersion", 0) != int.Parse(asset.text))
                {
                    PlayerPrefs.SetInt("ServerAdsVersion", int.Parse(asset.text));
                    LoadAdsFromServer = true;
                    OnServerAdsUpdate("server ads Update");
                }
                else
                {
                    OnServerAdsUpdate("server ads not Update");
                }
            }

            bundle.assetBundle.Unload(false);

            if (!isServer)
            {
                Debug.Log("**********"+ (DateTime.Now.DayOfYear - PlayerPrefs.GetInt("AdsLastUpdated", 0)));

                if (CanLoadServer)
                {
                    Debug.Log("Load Server Version");
                    Debug.Log("System.DateTime.Now.Ticks = " + DateTime.Now.Ticks);
                    // The timestamp is saved before the server check starts, so a failed check
                    // still waits a full interval before retrying.
                    PlayerPrefs.SetString("AdsLastUpdated", "" + DateTime.Now.Ticks);
                    LoadVersion(true);
                }

                OnVersionLoaded("Ads Version: " + _AdsVersion);
            }

        }
    }

    /// <summary>
    /// Ticks are 100 ns units, so dividing by 1e7 gives seconds: 864,000,000,000 ticks becomes
    /// 86400.
    /// </summary>
    float TimeTicksToScened(long ticks){
        
        Debug.Log("tickeScend = " + ticks / 1e7f);
        
        return ticks / 1e7f;
    }

        #endregion

    #region Load ads methods


    public void LoadListAds(bool isServer = false)
    {
        // Here a missing key defaults to 0, so the packaged bundle is used until a nonzero version
        // is stored.
        if (PlayerPrefs.GetInt("AdsVersion", 0) == 0)
        {
            StartCoroutine(LoadAds(PathURL + "list.assetbundle", AdsType.List, OnListAdsLoaded, transform, isServer));
        }
        else
        {
            StartCoroutine(LoadAds(G.ads_server_url + "list.assetbundle", AdsType.List, OnListAdsLoaded, transform, isServer));
        }
    }

    public void ShowListAds()
    {
        if (ListObj)
        {
            ListObj.SetActive(true);
        }
    }

    /// <summary>
    /// True as soon as the prefab is instantiated, whether or not it is visible.
    /// </summary>
    public bool IsListAdsLoaded()
    {
        return ListObj != null ? true : false;
    }


    public void LoadFullAds(bool isServer = false)
    {
        if (PlayerPrefs.GetInt("AdsVersion", 0) == 0)
        {
            StartCoroutine(LoadAds(PathURL + "full.assetbundle", AdsType.Full, OnFullAdsLoaded, transform,isServer));
        }
        else
        {
            StartCoroutine(LoadAds(G.ads_server_url + "full.assetbundle", AdsType.Full, OnFullAdsLoaded, transform, isServer));
        }
    }

    public bool IsFullAdsLoaded()
    {
        return FullObj ? true : false;
    }

    public void ShowFullAds()
    {
        if (FullObj)
        {
            FullObj.SetActive(true);
        }
    }

    public void CreateAdBanner(bool isServer = false)
    {
        if (PlayerPrefs.GetInt("AdsVersion", 0) == 0)
        {
            // The packaged banner is parented to the scene's UIRoot, while the remote one goes
            // under this manager.
            StartCoroutine(LoadAds(PathURL + "banner.assetbundle", AdsType.Banner, OnBannerAdsLoaded, FindObjectOfType<UIRoot>().transform, isServer));
        }
        else
        {
            StartCoroutine(LoadAds(G.ads_server_url + "banner.assetbundle", AdsType.Banner, OnBannerAdsLoaded, transform, isServer));
        }
    }

    /// <summary>
    /// Activates the banner before calling ShowBanner on its BannerAd component with the anchor.
    /// </summary>
    public void ShowBannerAds(TextAnchor anchor)
    {
        if (BannerObj)
        {
            BannerObj.SetActive(true);
            BannerObj.GetComponent<BannerAd>().ShowBanner(anchor);
        }
    }

    public void HideBannerAds()
    {
        if (BannerObj)
        {
            BannerObj.SetActive(false);
        }
    }

    public void LoadNativeAds(bool isServer = false)
    {
        if (PlayerPrefs.GetInt("AdsVersion", 0) == 0)
        {
            StartCoroutine(LoadAds(PathURL + "native.assetbundle", AdsType.Native, OnNativeAdsLoaded, transform, isServer));
        }
        else
        {
            StartCoroutine(LoadAds(G.ads_server_url + "native.assetbundle", AdsType.Native, OnNativeAdsLoaded, transform, isServer));
        }
    }

    public void ShowNativeAds()
    {
        if (NativeObj)
        {
            NativeObj.SetActive(true);
        }
    }

    public bool IsNativeAdsLoaded()
    {
        return NativeObj != null ? true : false;
    }

    #endregion

}
