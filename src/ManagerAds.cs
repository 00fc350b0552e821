/*
 * Loads the app's ad and analytics settings from an XML feed, caches them through FileController,
 * and then starts each ad and tracking service from the cached copy. LoadData decides at startup
 * whether the cache is stale. A refresh goes through LoadDataAdsFromServer, which falls back to
 * the bundled ApiData resource when the request or the parse fails. Init reads AppInfor, AdsInfor
 * and Mores back from the saved files on every call. ShowBanner, HideBanner and ShowFull send each
 * request to the Google ads component and fall back on the offline house ads built from Mores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ManagerAds : AdsBase
{
    #region param

    /// <summary>
    /// Keys passed to FileController for the bundled feed resource and the three cache files;
    /// MoreGameKey also names the prefab that Init loads.
    /// </summary>
    private const string ApiDataKey = "ApiData";
    private const string AppInforKey = "AppInfor";
    private const string AdsInforKey = "AdsInfor";
    private const string MoreGameKey = "MoreGame";

    /// <summary>
    /// Set in Awake; MoreGame, OfflineAds and OffineFull reach this object through it.
    /// </summary>
    public static ManagerAds Instance;
    public string UrlApi = string.Empty;
    public bool UseUnityAds;
    /// <summary>
    /// Awake sets this to true. LoadXml sets it true only when the feed's moregame section lists at
    /// least two items, and false otherwise. Init and MoreGame.ShowMoreGame check it.
    /// </summary>
    public bool UseMoreGame = true;
    public bool UseAdmobVideo = true;

    public AppInfor AppInfor;
    public AdsInfor AdsInfor;

    /// <summary>
    /// Written only when LoadData decides a refresh is due; otherwise it keeps its initial false.
    /// </summary>
    public bool IsNetworkAvaible = false;
    /// <summary>
    /// Replaced by LoadXml and then by the cached copy in Init; OfflineAds and MoreGame pick
    /// entries from it by index.
    /// </summary>
    public List<MoreGameInfor> Mores;

    /// <summary>
    /// Receives scene-loading progress from LoadGameScene in the 0 to 1 range.
    /// </summary>
    public static Action<float> OnLoadingSceneChangeValue;
    public GoogleMobileAds.Api.AdPosition BannerPosition = AdPosition.Bottom;
    public BannerSize BannerSize = BannerSize.SmartBanner;

    public GUIStyle InforStyle;
    /// <summary>
    /// ShowBanner sets this and HideBanner clears it. OffineFull reads it when its close animation
    /// ends to decide whether to bring the Google banner back.
    /// </summary>
    public bool IsShowBanner = true;
    public bool IsShowGameInfor = true;

    #endregion

    #region span for menu

    /// <summary>
    /// Editor helper that clears all PlayerPrefs, including the timestamp LoadData checks, so the
    /// next start is handled as a first run. It also removes the cached feed files and the
    /// downloaded more-game images.
    /// </summary>
    [ContextMenu("DeleteAllPlayerPref")]
    public void DeleteAllPlayerPref()
    {
        PlayerPrefs.DeleteAll();
        if (File.Exists(FileController.GetPath("AdsSDK\\Resources\\ApiData")))
        {
            File.Delete(FileController.GetPath("AdsSDK\\Resources\\ApiData"));
        }
        if (File.Exists(FileController.GetPath(AppInforKey)))
        {
            File.Delete(FileController.GetPath(AppInforKey));
        }
        if (File.Exists(FileController.GetPath(AdsInforKey)))
        {
            File.Delete(FileController.GetPath(AdsInforKey));
        }
        if (File.Exists(FileController.GetPath(MoreGameKey)))
        {
            File.Delete(FileController.GetPath(MoreGameKey));
        }
        // Only the files inside the image folder are deleted; the folder itself stays.
        if (Directory.Exists(FileController.GetPath("AdsSDK\\Resources\\MoregameImages")))
        {
            var files = Directory.GetFiles(FileController.GetPath("AdsSDK\\Resources\\MoregameImages"));
            foreach (var f in files)
            {
                File.Delete(f);
            }
        }
    }

    public static void DeleteAllPlayerPrefMenu()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();
    }

    #endregion
    #region base

    /// <summary>
    /// HideBanner clears IsShowBanner from the start. LoadData yields once before reading anything,
    /// so its work begins on a later frame, after Awake has returned.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Instance = this;
        UseMoreGame = true;
        UseUnityAds = true;
        StartCoroutine(LoadData());
        HideBanner();
    }

    #endregion

    #region logic

    
    /// <summary>
    /// Refreshes the feed when no timestamp is stored, or when the stored one is more than one
    /// whole day old; otherwise Init uses the cached files as they are. Only whole days count: 47
    /// hours gives Days 1 and keeps the cache, while 48 hours gives Days 2 and refreshes.
    /// </summary>
    public IEnumerator LoadData()
    {
        yield return null;
        // The timestamp is written in the round-trip form, whatever the culture. One that earlier
        // versions wrote in the device's culture is read in the current culture, and one that
        // neither reads counts as expired.
        string detaTimeAffer = PlayerPrefs.GetString("DateTimeAffer");
        if (detaTimeAffer == string.Empty)
        {
            Debug.Log("first init data");
            // The timestamp is written before any download, so an offline or failed attempt still
            // counts as this period's refresh.
            PlayerPrefs.SetString("DateTimeAffer", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
            IsNetworkAvaible = NetworkInterface.GetIsNetworkAvailable();
            
            if (IsNetworkAvaible)
            {
                StartCoroutine(LoadDataAdsFromServer());
            }
            else
            {
                print("Network not avaible");
                // Offline, the bundled feed is parsed only when one of the two cached settings
                // files is missing, so an existing cache is kept.
                if (FileController.ReadFile<AppInfor>(AppInforKey) == null
                    || FileController.ReadFile<AdsInfor>(AdsInforKey) == null)
                {
                    LoadXml(FileController.ReadFromResource(ApiDataKey));
                }
                Init();
            }
        }
        else
        {
            DateTime ngayHienValmetor;
            if (!DateTime.TryParseExact(detaTimeAffer, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out ngayHienValmetor))
            {
                // A failed TryParse leaves DateTime.MinValue, which is what pushes the age past
                // one day.
                DateTime.TryParse(detaTimeAffer, out ngayHienValmetor);
            }
            DateTime dateTimeNow = DateTime.Now;
            if ((dateTimeNow - ngayHienValmetor).Days > 1)
            {
                Debug.Log("update API data");
                PlayerPrefs.SetString("DateTimeAffer", dateTimeNow.ToString("o", CultureInfo.InvariantCulture));
                IsNetworkAvaible = NetworkInterface.GetIsNetworkAvailable();
                if (IsNetworkAvaible)
                {
                    StartCoroutine(LoadDataAdsFromServer());
                }
                else
                {
                    print("Network not avaible");
                    if (FileController.ReadFile<AppInfor>(AppInforKey) == null
                        || FileController.ReadFile<AdsInfor>(AdsInforKey) == null)
                    {
                        LoadXml(FileController.ReadFromResource(ApiDataKey));
                    }
                    Init();
                }
            }
            else
            {
                Debug.Log("Load data from device");
                Init();
            }
        }
    }

    /// <summary>
    /// Editor menu action that fetches the feed whatever the timestamp says. Mores is emptied
    /// first, and LoadXml replaces it only when the feed has two or more items. With fewer, the
    /// empty list is what gets saved.
    /// </summary>
    [ContextMenu("Update API")]
    public void UpdateApi()
    {
        Mores.Clear();
        StartCoroutine(LoadDataAdsFromServer());
    }

    /// <summary>
    /// The feed URL comes from the apiLink text resource. A network error or a body that is not XML
    /// falls back to the bundled ApiData resource, and Init runs after either outcome.
    /// </summary>
    private IEnumerator LoadDataAdsFromServer()
    {
        UrlApi = Resources.Load<TextAsset>("apiLink").text;
        WWW server = new WWW(UrlApi);
        yield return server;
        if (server.error == null)
        {
            print("API load thanh cong!");
            try
            {
                LoadXml(server.text);
            }
            catch (XmlException)
            {
                // A body that is not XML is treated as a request error.
                print("API load failed!");
                LoadXml(FileController.ReadFromResource(ApiDataKey));
            }
        }
        else
        {
            print("API load failed!");
            LoadXml(FileController.ReadFromResource(ApiDataKey));
        }
        server.Dispose();
        
        Init();
    }

    /// <summary>
    /// Copies feed values into AppInfor, AdsInfor and Mores and saves each one to its cache file. A
    /// field is overwritten only when its element is present, so a feed that lacks it keeps the
    /// value already in memory. Each object is saved even when its section is missing.
    /// XmlDocument.LoadXml throws XmlException when data is not well-formed.
    /// </summary>
    private void LoadXml(string data)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the feed are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(data);

        if (xmlDoc.DocumentElement != null)
        {
            XmlNode newsNode = xmlDoc.DocumentElement.SelectSingleNode("app_info");
            if (newsNode != null)
            {
                XmlNode nameNode = newsNode.SelectSingleNode("name");
                if (nameNode != null)
                {
                    AppInfor.Name = nameNode.InnerText;
                }

                XmlNode packageNode = newsNode.SelectSingleNode("package");
                if (packageNode != null)
                {
                    AppInfor.Package = packageNode.InnerText;
                }

                XmlNode analyticsNode = newsNode.SelectSingleNode("analytics");
                if (analyticsNode != null)
                {
                    AppInfor.Analytics = analyticsNode.InnerText;
                }

                XmlNode facebookNameNode = newsNode.SelectSingleNode("facebook_name");
                if (facebookNameNode != null)
                {
                    AppInfor.FacebookName = facebookNameNode.InnerText;
                }

                XmlNode appIdNode = newsNode.SelectSingleNode("facebook_appid");
                if (appIdNode != null)
                {
                    AppInfor.FacebookAppid = appIdNode.InnerText;
                }

                XmlNode notifyApiNode = newsNode.SelectSingleNode("notify_api");
                if (notifyApiNode != null)
                {
                    AppInfor.NotifyApi = notifyApiNode.InnerText;
                }

                XmlNode notifyTokenNode = newsNode.SelectSingleNode("notify_token");
                if (notifyTokenNode != null)
                {
                    AppInfor.NotifyToken = notifyTokenNode.InnerText;
                }
            }
        }
        FileController.CreateFile<AppInfor>(AppInforKey, AppInfor);


        if (xmlDoc.DocumentElement != null)
        {
            XmlNode newsNode = xmlDoc.DocumentElement.SelectSingleNode("ads");
            if (newsNode != null)
            {
                // The banner, popup and video ids are each read from the first admob element under
                // ads.
                XmlNode admobNode = newsNode.SelectSingleNode("admob");
                if (admobNode != null)
                {
                    XmlNode bannerNode = admobNode.SelectSingleNode("banner");
                    if (bannerNode != null)
                    {
                        AdsInfor.AdmobBannerId = bannerNode.InnerText;
                    }
                }
                XmlNode admobNode1 = newsNode.SelectSingleNode("admob");
                if (admobNode1 != null)
                {
                    XmlNode popupNode = admobNode1.SelectSingleNode("popup");
                    if (popupNode != null)
                    {
                        AdsInfor.AdmobPopupId = popupNode.InnerText;
                    }
                }
                XmlNode admobNode2 = newsNode.SelectSingleNode("admob");
                if (admobNode2 != null)
                {
                    XmlNode videoNode = admobNode2.SelectSingleNode("video");
                    if (videoNode != null)
                    {
                        AdsInfor.AdmobVideoId = videoNode.InnerText;
                    }
                }
                XmlNode unityAdsNode = newsNode.SelectSingleNode("unity_ads");
                if (unityAdsNode != null)
                {
                    XmlNode adsIdNode = unityAdsNode.SelectSingleNode("app_id");
                    if (adsIdNode != null)
                    {
                        AdsInfor.UnityAdsId = adsIdNode.InnerText;
                    }
                }
            }
        }
        FileController.CreateFile<AdsInfor>(AdsInforKey, AdsInfor);

        if (xmlDoc.DocumentElement != null)
        {
            XmlNode newsNode = xmlDoc.DocumentElement.SelectSingleNode("moregame");
            if (newsNode == null)
            {
                UseMoreGame = false;
                Debug.Log("moregame null");
            }
            else
            {
                XmlNodeList xmlNodeList = newsNode.SelectNodes("item");
                // Fewer than two items turns the feature off without touching Mores, which is
                // still saved as it stands.
                if (xmlNodeList == null || xmlNodeList.Count < 2)
                {
                    UseMoreGame = false;
                    Debug.Log("moregame < 2");
                }
                else
                {
                    UseMoreGame = true;
                    Mores = new List<MoreGameInfor>();
                    // iMore counts every item, including those skipped for lacking a name, link or
                    // images, so Index and ResourceName follow the item's position in the feed.
                    // For example, if the second item is skipped, the third still gets Index 2 and
                    // moreGameImage2.
                    int iMore = 0;
                    foreach (XmlNode xmlNode in xmlNodeList)
                    {
                        XmlNode nameNode = xmlNode.SelectSingleNode("name");
                        if (nameNode != null)
                        {
                            XmlNode linkNode = xmlNode.SelectSingleNode("link");
                            if (linkNode != null)
                            {
                                XmlNode imgNode = xmlNode.SelectSingleNode("images");
                                if (imgNode != null)
                                {
                                    Mores.Add(new MoreGameInfor
                                    {
                                        Index = iMore,
                                        GameName = nameNode.InnerText,
                                        GameLink = linkNode.InnerText,
                                        GameIcon = imgNode.InnerText,
                                        ResourceName = "moreGameImage" + iMore
                                    });
                                }
                            }
                        }
                        ++iMore;
                    }
                }
            }
        }
        FileController.CreateFile<List<MoreGameInfor>>(MoreGameKey, Mores);
    }

    /// <summary>
    /// Reads back the three cached objects, so the services start from exactly what was last saved.
    /// In play mode it adds or instantiates the Unity Ads, more-game, analytics, Google ads,
    /// Facebook, offline ads and push components on this object. Outside play mode it only
    /// downloads the more-game images into the project.
    /// </summary>
    public void Init()
    {
        AppInfor = FileController.ReadFile<AppInfor>(AppInforKey);
        AdsInfor = FileController.ReadFile<AdsInfor>(AdsInforKey);
        Mores = FileController.ReadFile<List<MoreGameInfor>>(MoreGameKey);

        if (Application.isPlaying)
        {
            // A non-empty Unity Ads id turns Unity Ads on; an empty one leaves UseUnityAds
            // unchanged.
            if (AdsInfor.UnityAdsId != string.Empty)
            {
                UseUnityAds = true;
            }
            if (UseUnityAds)
            {
                UnityAds unityAds = gameObject.AddComponent<UnityAds>();
                unityAds.gameId = AdsInfor.UnityAdsId;
                unityAds.LoadAds();
            }
            if (UseMoreGame)
            {
                GameObject moreGame = Instantiate(Resources.Load<GameObject>(MoreGameKey).gameObject, transform);
                
                if (moreGame != null)
                {
                    moreGame.GetComponent<MoreGame>().LoadMoreGame(Mores);
                }
            }

            // The tracking fields are written on the loaded prefab before it is instantiated, so
            // the copy placed under this object starts with them; the screen is logged only after
            // instantiation.
            GameObject googleAnalytic = Resources.Load<GameObject>("GAv4");
            var analytics = googleAnalytic.GetComponent<GoogleAnalyticsV4>();
            analytics.androidTrackingCode = AppInfor.Analytics;
            analytics.IOSTrackingCode = AppInfor.Analytics;
            analytics.otherTrackingCode = AppInfor.Analytics;
            analytics.productName = AppInfor.Name;
            analytics.bundleIdentifier = AppInfor.Package;
            Instantiate(googleAnalytic, transform);
            GoogleAnalyticsV4.instance.LogScreen("Start game");

            gameObject.AddComponent<GoogleAds>().Load(UseAdmobVideo);
            gameObject.AddComponent<FacebookController>();
        
            GameObject offineAds = Resources.Load<GameObject>("OffineAds");
            Instantiate(offineAds, transform);

            gameObject.AddComponent<OneSignalControl>().StartPush(AppInfor.NotifyToken, AppInfor.NotifyApi);
        }
        else
        {
            if (UseMoreGame)
            {
                LoadMoreGame(Mores);
            }
        }
        print("Init complete");
    }

    /// <summary>
    /// Edit-time path: creates the Assets/AdsSDK/Resources/MoregameImages folder if needed, empties
    /// it, then starts one download per entry, each saved under the entry's ResourceName.
    /// </summary>
    public void LoadMoreGame(List<MoreGameInfor> moreGames)
    {
        System.IO.DirectoryInfo di = new DirectoryInfo(Path.Combine(Application.dataPath, "AdsSDK/Resources/MoregameImages"));
        if (!di.Exists)
        {
            print("Create moregame folder");
            di.Create();
        }
        foreach(FileInfo file in di.GetFiles()) 
        {
            file.Delete();
        }
        
        for (int i = 0; i < moreGames.Count; i++)
        {
            StartCoroutine(LoadImage(moreGames[i].GameIcon, moreGames[i].ResourceName, i));
        }
    }

    /// <summary>
    /// A failed download saves nothing, so that image stays absent after the folder was emptied.
    /// </summary>
    private IEnumerator LoadImage(string link, string moreName, int index)
    {
        WWW image = new WWW(link);
        yield return image;
        if (image.error == null)
        {
            FileController.SaveImageToResources(moreName, image.texture);
        }
        image.Dispose();
    }
    #endregion

    #region ads commad
    /// <summary>
    /// Does nothing once remove-ads is bought. IsShowBanner records the request so closing an
    /// offline full ad can restore the banner.
    /// </summary>
    public override void ShowBanner()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("NoAds"))
        {
            return;
        }
        IsShowBanner = true;
        if (GoogleAds.Instance != null)
        {
            GoogleAds.Instance.ShowBanner();
            // When the Google banner has loaded, only the offline background panel is turned on.
            // When it has not, the offline banner is shown instead, except in the Windows editor.
            if (GoogleAds.Instance.IsBannerLoaded())
            {
                if (OfflineAds.Instance != null)
                {
                    OfflineAds.Instance.Background.SetActive(true);
                }
            }
            else
            {
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    if (OfflineAds.Instance != null)
                    {
                        OfflineAds.Instance.ShowBanner();
                    }
                }
            }
        }
        // In the Windows editor, every call that passes the remove-ads check shows the offline
        // banner, even when GoogleAds.Instance is null.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (OfflineAds.Instance != null)
            {
                OfflineAds.Instance.ShowBanner();   
            }
        }
    }

    /// <summary>
    /// IsShowBanner is cleared first, so an offline full ad closed afterwards does not restore the
    /// banner. Then both banners and the offline background are hidden.
    /// </summary>
    public override void HideBanner()
    {
        IsShowBanner = false;
        if (GoogleAds.Instance != null)
        {
            GoogleAds.Instance.HideBanner();
        }
        if (OfflineAds.Instance != null)
        {
            OfflineAds.Instance.HideBanner();
            OfflineAds.Instance.Background.SetActive(false);
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (OfflineAds.Instance != null)
            {
                OfflineAds.Instance.HideBanner();
            }
        }
    }

    /// <summary>
    /// Shows the Google interstitial when it is ready. Otherwise it shows an offline full ad and,
    /// when GoogleAds reports that its load failed, also calls ShowFull on it. In the Windows
    /// editor, every call past the remove-ads check also shows an offline full ad.
    /// </summary>
    public override void ShowFull()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("NoAds"))
        {
            return;
        }
        if (GoogleAds.Instance.IsFullReady())
        {
            GoogleAds.Instance.ShowFull();
        }
        else
        {
            OfflineAds.Instance.ShowFull();
            if (GoogleAds.Instance.isFullLoadFailed)
            {
                GoogleAds.Instance.ShowFull();
            }
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            OfflineAds.Instance.ShowFull();
        }
    }

    public override void ShowVideo()
    {

    }

    public override void ShowUnityVideo()
    {

    }

    public override void ShowMoregamne()
    {
        MoreGame.ShowMoreGame();
        base.ShowMoregamne();
    }

    public override void HideMoreGame()
    {
        MoreGame.HideMoreGame();
        base.HideMoreGame();
    }

    /// <summary>
    /// The label is empty and the value is 0, so events carry only a category and an action.
    /// </summary>
    public override void GaLogEvent(string eventCategory, string eventAction)
    {
        GoogleAnalyticsV4.instance.LogEvent(eventCategory, eventAction, String.Empty, 0);
    }

    public override void GaLogScreen(string screenName)
    {
        GoogleAnalyticsV4.instance.LogScreen(screenName);
    }

    /// <summary>
    /// Loads a scene in the background and reports progress through OnLoadingSceneChangeValue. The
    /// loading phase maps to 0 to 0.3; then a one-second tween moves the value on to 1 before the
    /// scene may activate.
    /// </summary>
    private IEnumerator LoadGameScene(string scene)
    {
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // With activation held back, progress stops at 0.9 and isDone stays false, which is why
        // the loop waits for 0.9 rather than for isDone.
        ao.allowSceneActivation = false;
      
        while (!ao.isDone)
        {
            // [0, 0.9] > [0, 1]
            float progress = Mathf.Clamp01(ao.progress/0.9f);
            
            if (OnLoadingSceneChangeValue != null)
            {
                OnLoadingSceneChangeValue(progress*0.3f);
            }

            // The DOMove to the current position serves only as a one-second timer on unscaled
            // time. Starting from 0.3, the value gains 0.9 per unit of Time.deltaTime and is
            // capped at 1, e.g. about 0.75 after half a second.
            if (Math.Abs(ao.progress - .9f) < 0.001f)
            {
                float value = progress * 0.3f;
                transform.DOMove(transform.position, 1).SetUpdate(true).OnUpdate(() =>
                {
                    if (OnLoadingSceneChangeValue != null) OnLoadingSceneChangeValue(value);

                    value = Mathf.MoveTowards(value, 1f, Time.deltaTime*0.9f);
                }).OnComplete(() =>
                {
                    // Activation is allowed only here, after the tween, and DOKill stops any other
                    // tweens on this transform.
                    ao.allowSceneActivation = true;
                    transform.DOKill();
                });

                // The loop ends here; the scene activates from the tween callback, not from this
                // coroutine.
                break;
            }

            yield return null;
        }
    }

    #endregion
}

/// <summary>
/// Application settings filled from the feed's app_info section and cached under AppInforKey; Init
/// passes them to the analytics and push setup.
/// </summary>
[Serializable]
public class AppInfor
{
    public string Name;
    public string Package;
    public string Analytics;
    public string FacebookName;
    public string FacebookAppid;
    public string LinkStore;
    
    //Onesignal
    public string NotifyApi;
    public string NotifyToken;
}

/// <summary>
/// Ad network ids from the feed's ads section, cached under AdsInforKey.
/// </summary>
[Serializable]
public class AdsInfor
{
    public string AdmobBannerId;
    public string AdmobPopupId;
    public string AdmobVideoId;
    public string UnityAdsId;
}
