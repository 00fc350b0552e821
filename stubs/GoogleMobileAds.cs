// Stand-in for the Google Mobile Ads (AdMob) plug-in (GoogleMobileAds.Api). No ad network is reached: an ad "loads"
// on request and raises OnAdLoaded on the next frame (or OnAdFailedToLoad with an empty ad unit id, or while the host
// switch MobileAdsStandIn.AdsAvailable is false); a shown interstitial logs, opens and closes on the next frame and
// is then used up; a banner logs and holds whether it is shown; a rewarded video logs and completes. Events are
// delivered on the main thread after a frame's Update pass (Engine.Updated). Engine.Reset drops pending events and
// sets the switch back to true.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>Host/test switch, and the queue that delivers ad events on a later frame.</summary>
    public static class MobileAdsStandIn
    {
        /// <summary>Host/test switch: false makes every load fail, so the game's offline fallback runs.</summary>
        public static bool AdsAvailable = true;
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        static MobileAdsStandIn()
        {
            Engine.Updated += Deliver;
            Engine.Resetting += () => { pending.Clear(); AdsAvailable = true; };
        }

        /// <summary>Runs the action in the Update pass of the next frame.</summary>
        internal static void NextFrame(Action a) { pending.Add(new KeyValuePair<int, Action>(Time.frameCount, a)); }

        static void Deliver()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.Key >= Time.frameCount) continue;
                pending.Remove(p);
                try { p.Value(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>A load answered on the next frame: loaded(), or failed(message).</summary>
        internal static void Load(string adUnitId, Action loaded, Action<string> failed)
        {
            string error = string.IsNullOrEmpty(adUnitId) ? "Empty ad unit id" : !AdsAvailable ? "No fill (ads unavailable)" : null;
            NextFrame(() =>
            {
                if (error != null) failed(error);
                else loaded();
            });
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public enum AdPosition { Bottom, Top }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        readonly string name;
        AdSize(string name) { this.name = name; }
        public static readonly AdSize Banner = new AdSize("Banner"), IABBanner = new AdSize("IABBanner"),
            Leaderboard = new AdSize("Leaderboard"), MediumRectangle = new AdSize("MediumRectangle"), SmartBanner = new AdSize("SmartBanner");
        public override string ToString() => name;
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        bool loaded, hidden;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        /// <summary>Host-visible: whether the banner is on screen (loaded and not hidden; a loaded banner shows itself).</summary>
        public bool IsShown => loaded && !hidden;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId; size = adSize; this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            MobileAdsStandIn.Load(adUnitId, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
                m => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = m }));
        }
        public void Show() { hidden = false; Debug.Log("AdMob banner shown: " + adUnitId + " (" + size + ", " + position + ")"); }
        public void Hide() { hidden = true; Debug.Log("AdMob banner hidden: " + adUnitId); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public bool IsLoaded() => loaded;
        public void LoadAd(AdRequest request)
        {
            MobileAdsStandIn.Load(adUnitId, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
                m => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = m }));
        }
        /// <summary>Single use: shows, then closes on the next frame.</summary>
        public void Show()
        {
            if (!loaded) { Debug.Log("AdMob interstitial not loaded: " + adUnitId); return; }
            loaded = false;
            Debug.Log("AdMob interstitial shown: " + adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            MobileAdsStandIn.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class RewardBasedVideoAd
    {
        string adUnitId;
        bool loaded;

        RewardBasedVideoAd() { }
        /// <summary>The one rewarded video object, as the plug-in's own singleton.</summary>
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public bool IsLoaded() => loaded;
        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            MobileAdsStandIn.Load(adUnitId, () => loaded = true, m => Debug.Log("AdMob rewarded video failed to load: " + m));
        }
        /// <summary>Plays the video through to its end; it is then used up.</summary>
        public void Show()
        {
            if (!loaded) { Debug.Log("AdMob rewarded video not loaded: " + adUnitId); return; }
            loaded = false;
            Debug.Log("AdMob rewarded video shown and completed: " + adUnitId);
        }
    }

    public interface ICustomInAppPurchase
    {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    public enum PurchaseResolutionType { ResolutionCanceled, ResolutionFailure, ResolutionInvalidProduct, ResolutionSuccess }
}
