/*
 * Runs AdMob banner, interstitial and rewarded-video ads, using the ids, banner size and banner
 * position held by ManagerAds. Each ad type is requested and then tracked through SDK event
 * handlers that log to Google Analytics. Calling Show on an interstitial or video that isn't
 * loaded starts a new request instead of showing. A loaded banner makes OfflineAds hide its own
 * banner, and closing an interstitial requests the next one at once. A failure flag lets a later
 * ShowBanner retry the banner load.
 */
using System;
using UnityEngine;

using GoogleMobileAds.Api;

public class GoogleAds : MonoBehaviour
{
	public static GoogleAds Instance;
	private BannerView bannerView;
    private AdSize adSize;
	private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

	private bool isBannerLoaded;
    public bool isFullLoadFailed;
    public bool isBannerLoadFailed;
    public bool isVieoLoadFailed;

	public delegate void AdsClickDelegete();
	public AdsClickDelegete OnBannerClick;
	public AdsClickDelegete OnFullClick;
	public AdsClickDelegete OnVideoClick;

	void Awake()
	{
		Instance = this;
		// rewardBasedVideo holds the SDK's shared rewarded-video object, so IsVideoReady and
		// ShowVideo can be called before any request has been made.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
	}

	public void Load(bool isVideoAds = false)
	{
        // RequestInterstitial returns early if an interstitial is already loaded, so repeated Load
        // calls don't discard a ready ad.
        RequestInterstitial();
	}

	private void GetSize()
	{
        // A BannerSize value that matches no case leaves adSize at its previous value.
        switch (ManagerAds.Instance.BannerSize)
        {
            case BannerSize.Banner:
                adSize = AdSize.Banner;
                break;
            case BannerSize.IABBanner:
                adSize = AdSize.IABBanner;
                break;
            case BannerSize.Leaderboard:
                adSize = AdSize.Leaderboard;
                break;
            case BannerSize.MediumRectangle:
                adSize = AdSize.MediumRectangle;
                break;
            case BannerSize.SmartBanner:
                adSize = AdSize.SmartBanner;
                break;
        }
	}

	public void RequestBanner()
	{
        // Each call creates a new BannerView with the configured adSize and attaches its handlers.
        GetSize();
        bannerView = new BannerView(ManagerAds.Instance.AdsInfor.AdmobBannerId, adSize, ManagerAds.Instance.BannerPosition);
		// The handlers are attached before LoadAd, so the load outcome reaches BannerLoaded or
		// BannerFailedToLoad.
		bannerView.OnAdLeavingApplication += BannerLeavingApplication;
		bannerView.OnAdFailedToLoad += BannerFailedToLoad;
		bannerView.OnAdClosed += BannerClosed;
		bannerView.OnAdLoaded += BannerLoaded;
		bannerView.OnAdOpening += BannerOpening;

		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}
    /// <summary>
    /// bannerView is dereferenced without a null check, so RequestBanner must have run first.
    /// </summary>
    public void ReRequestBanner()
    {
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    public bool IsBannerLoaded()
    {
        return isBannerLoaded;
    }

	private void BannerOpening(object sender, EventArgs e)
	{
		Debug.Log("Admob banner opening");
        GaLog("Admob banner", "Opening");
	}

	private void BannerLoaded(object sender, EventArgs e)
	{
		Debug.Log("Admob banner loaded");
        GaLog("Admob banner", "Loading");

		// Once the AdMob banner is loaded, the offline banner is hidden. OfflineAds' Background is
		// turned on only when ManagerAds wants a banner shown.
		isBannerLoaded = true;
        if (ManagerAds.Instance.IsShowBanner)
        {
		    OfflineAds.Instance.Background.SetActive(true);
        }
		OfflineAds.Instance.HideBanner();
	}



	private void BannerClosed(object sender, EventArgs e)
	{		
        Debug.Log("Admob banner closed");
        GaLog("Admob banner", "Close");
	}

	private void BannerLeavingApplication(object sender, EventArgs e)
	{
		Debug.Log("Admob banner leaving application");
        GaLog("Admob banner", "LeavingApplication");

		// OnBannerClick is invoked without a null check, so a handler must be assigned before a
		// banner can lead out of the app.
		OnBannerClick();
	}

	private void BannerFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("Admob banner load failed");
        GaLog("Admob banner", "FailedToLoad");

        isBannerLoadFailed = true;
	}

	public void ShowBanner()
	{
		if (bannerView == null)
		{
			return;
		}
        bannerView.Show();
        // A previous load failure triggers a single reload. The flag is cleared first, so later
        // ShowBanner calls don't reload again unless another failure sets it.
        if (isBannerLoadFailed)
        {
            isBannerLoadFailed = false;
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
	}

	public void HideBanner()
	{
		if (bannerView == null)
		{
			return;
		}

		bannerView.Hide();
	}

	private void RequestInterstitial()
	{
        // A loaded interstitial is kept. Otherwise a new InterstitialAd with fresh handlers
        // replaces the old one.
        if (interstitial != null && interstitial.IsLoaded())
        {
            return;
        }
        interstitial = new InterstitialAd(ManagerAds.Instance.AdsInfor.AdmobPopupId);
		interstitial.OnAdClosed += OnFullClosed;
		interstitial.OnAdLeavingApplication += OnFullLeavingApplication;
		interstitial.OnAdOpening += OnFullOpening;
		interstitial.OnAdFailedToLoad += OnFullFailedToLoad;
		interstitial.OnAdLoaded += OnFullLoaded;

		AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
	}

	public bool IsFullReady()
	{
        if (interstitial == null)
        {
            return false;
        }
		return interstitial.IsLoaded();
	}

	public bool IsVideoReady()
	{

        return rewardBasedVideo.IsLoaded();
	}

	private void OnFullLoaded(object sender, EventArgs e)
	{
		Debug.Log("Admob full loaded");
        GaLog("Admob full", "Loaded");
	}

	private void OnFullFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log("Admob full failed to load");
        GaLog("Admob full", "FailedToLoad");
        isFullLoadFailed = true;
	}

	private void OnFullOpening(object sender, EventArgs e)
	{
		Debug.Log("Admob full opening");
        GaLog("Admob full", "Opening");
	}

	private void OnFullLeavingApplication(object sender, EventArgs e)
	{
		Debug.Log("Admob full leaving application");
        GaLog("Admob full", "LeavingApplication");

		// OnFullClick is invoked without a null check and needs a handler assigned.
		OnFullClick();
	}

	private void OnFullClosed(object sender, EventArgs e)
	{
		Debug.Log("Admob full closed");
        GaLog("Admob full", "FailedToLoad");


		// The interstitial just shown is no longer loaded, so this call creates and loads a new
		// one for the next ShowFull.
		RequestInterstitial();
	}

	public void ShowFull()
	{
        // interstitial is used without a null check, so Load must have run first. An ad that isn't
        // loaded is requested instead of shown.
        if (interstitial.IsLoaded())
        {
			interstitial.Show();
		}
		else
		{
			RequestInterstitial();
		}
	}
	public void RequestRewardBasedVideo()
	{
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, ManagerAds.Instance.AdsInfor.AdmobVideoId);
	}

	public void ShowVideo()
	{
		// When the video isn't loaded, this call only starts a load, and the caller has to call
		// ShowVideo again later.
		if (rewardBasedVideo.IsLoaded())
		{
            rewardBasedVideo.Show();
        }
        else
        {
			RequestRewardBasedVideo();			
        }
    }

	public void GaLog(string eventCategory,string eventAction)
	{
		// Each ad event is sent as a category and action pair, with an empty label and a value of
		// 0.
		GoogleAnalyticsV4.instance.LogEvent(eventCategory, eventAction, String.Empty, 0);
	}
}
