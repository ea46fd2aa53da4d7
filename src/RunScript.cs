/*
 * Loads advertising prefabs and images from asset bundles, either from the app's packed assets or
 * from a server address. The instantiated list, full-screen and banner objects are kept hidden
 * under the scene's NGUI root until a Show call. Every load runs as a coroutine on a lazily
 * created singleton, so results arrive frames later, and callers check IsListAdsLoaded or
 * IsFullAdsLoaded before showing. Each bundle is unloaded with false after instantiation, which
 * keeps the created objects and the assets they use.
 */
using UnityEngine;
using System.Collections;

public class RunScript : MonoBehaviour
{

    /// <summary>
    /// Set only by the Instance getter; a RunScript placed in a scene by other means is not picked
    /// up.
    /// </summary>
    private static RunScript instance;
    GameObject ListObj;
    GameObject FullObj;
    GameObject BannerObj;
    #region 路径
    static public readonly string PathURL = "jar:file://" + Application.dataPath + "!/assets/";
    #endregion

    #region public
    public static RunScript Instance
    {
        get
        {
            // Created on first access as a GameObject named RunScript with DontDestroyOnLoad, so
            // its coroutines keep running across scene loads.
            if (instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "RunScript";
                instance = obj.AddComponent<RunScript>();
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }
    #endregion

    #region 图片
    public void LoadAssetImage()
    {
        // The list bundle feeds both the image loading and the list prefab.
        StartCoroutine(LoadALLImage(PathURL + "list.assetbundle"));
    }
    #endregion

    #region 列表
    public void LoadListAssetPrefab()
    {
        StartCoroutine(LoadALLGameObject(PathURL + "list.assetbundle"));
    }

    public void LoadListAssetPrefabFromWeb()
    {
        StartCoroutine(LoadALLGameObject(G.ads_server_url + "list1.assetbundle"));
    }

    /// <summary>
    /// ListObj is null until the list bundle has loaded, so IsListAdsLoaded should be true first.
    /// </summary>
    public void ShowListAds()
    {
        ListObj.SetActive(true);
    }

    public bool IsListAdsLoaded()
    {
        return ListObj != null ? true : false;
    }
    #endregion
    #region 全屏
    public void LoadFullAssetPrefab()
    {
        Debug.Log("path = " + PathURL);
        StartCoroutine(LoadMainGameObject(PathURL + "full.assetbundle"));
    }

    public void LoadFullAssetPrefabFromWeb()
    {
        Debug.Log("path = " + PathURL);
        StartCoroutine(LoadMainGameObject(G.ads_server_url + "full.assetbundle"));
    }

    public bool IsFullAdsLoaded()
    {
        // Unity's bool conversion also treats a destroyed FullObj as not loaded.
        return FullObj ? true : false;
    }

    public void ShowFullAds()
    {
        FullObj.SetActive(true);
    }
    #endregion

    #region 横幅
    public void LoadBannerAssetPrefab(TextAnchor anchor)
    {
        Debug.Log("path = " + PathURL);
        StartCoroutine(LoadBannerAds(anchor, PathURL + "banner.assetbundle"));
    }

    public void LoadBannerAssetPrefabFromWeb(TextAnchor anchor)
    {
        Debug.Log("path = " + PathURL);
        StartCoroutine(LoadBannerAds(anchor, G.ads_server_url + "banner.assetbundle"));
    }

    /// <summary>
    /// Loads the banner without showing it; ShowBannerAds then picks and places a variant.
    /// </summary>
    public void CreateAdBanner()
    {
        StartCoroutine(LoadBannerAds(G.ads_server_url + "banner.assetbundle"));
    }

    /// <summary>
    /// Relies on BannerObj from CreateAdBanner, because the loaders that take an anchor do not set
    /// it.
    /// </summary>
    public void ShowBannerAds(TextAnchor anchor)
    {
        BannerObj.GetComponent<BannerAd>().ShowBanner(anchor);
    }
    #endregion

    /// <summary>
    /// Yielding the WWW waits for the download to finish. If there is an error, it is only logged
    /// and FullObj is left unchanged.
    /// </summary>
    private IEnumerator LoadMainGameObject(string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
        }
        else
        {
            // The mainAsset is cloned and parented to the first UIRoot found. Its scale is reset
            // to one because reparenting adjusts localScale, and it is hidden until shown.
            FullObj = Instantiate(bundle.assetBundle.mainAsset) as GameObject;
            FullObj.transform.parent = FindObjectOfType<UIRoot>().transform;
            FullObj.transform.localScale = Vector3.one;
            FullObj.SetActive(false);
            yield return FullObj;
            bundle.assetBundle.Unload(false);
        }
    }

    private IEnumerator LoadALLGameObject(string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
        }
        else
        {
            // Unlike the full-screen loader, this one takes the prefab by its asset name "list".
            ListObj = Instantiate(bundle.assetBundle.LoadAsset("list")) as GameObject;
            ListObj.transform.parent = FindObjectOfType<UIRoot>().transform;
            ListObj.transform.localScale = Vector3.one;
            ListObj.SetActive(false);
            yield return ListObj;
            bundle.assetBundle.Unload(false);
        }
    }

    /*
  <summary>
  加载AD Image
  </summary>
  */
    private IEnumerator LoadALLImage(string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
            yield break;
        }

        // Every asset is loaded with an as Texture cast, so the assets that are not textures
        // become null and are filtered out before the list is built.
        string[] names = bundle.assetBundle.GetAllAssetNames();
        Texture[] objs = new Texture[names.Length];
        Debug.Log("--length = " + names.Length);

        if (names.Length > 0)
        {
            for (int i = 0; i < names.Length; i++)
            {
                Debug.Log("name = " + names[i]);
                objs[i] = bundle.assetBundle.LoadAsset(names[i]) as Texture;
            }

            // The bundle also holds the "list" prefab, which is no texture.
            yield return StartCoroutine(MoreApp.main.initList(System.Array.FindAll(objs, t => t != null)));
            // The yield above waits until MoreApp.initList has built every row before the bundle
            // is unloaded.
            bundle.assetBundle.Unload(false);
        }

    }

    private IEnumerator LoadBannerAds(string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
        }
        else
        {
            BannerObj = Instantiate(bundle.assetBundle.mainAsset) as GameObject;
            BannerObj.transform.parent = FindObjectOfType<UIRoot>().transform;
            BannerObj.transform.localScale = Vector3.one;
            BannerObj.SetActive(false);
            yield return BannerObj;
            bundle.assetBundle.Unload(false);
        }
    }

    /// <summary>
    /// Instantiates the banner and shows it at once at the anchor without storing it. Later calls
    /// find it through FindObjectOfType&lt;BannerAd&gt;.
    /// </summary>
    private IEnumerator LoadBannerAds(TextAnchor anchor, string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        if (!string.IsNullOrEmpty(bundle.error))
        {
            Debug.Log("ERROR:" + bundle.error);
        }
        else
        {
            GameObject obj = Instantiate(bundle.assetBundle.mainAsset) as GameObject;
            obj.transform.parent = FindObjectOfType<UIRoot>().transform;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<BannerAd>().ShowBanner(anchor);
            yield return obj;
            bundle.assetBundle.Unload(false);
        }
    }
}
