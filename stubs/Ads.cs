// Stand-ins for the ad services Google Mobile Ads (GoogleMobileAds.Api) and Unity Ads
// (UnityEngine.Advertisements): not rebuilt. An ad loads at once and, shown, plays to its end at
// once: a rewarded video reports its reward, then its close; an interstitial its close. A banner
// shows once loaded, until hidden; BannerView.Showing tells whether one shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob: initialized");
    }

    public class BannerView
    {
        static readonly List<BannerView> banners = new List<BannerView>();
        bool loaded;
        bool hidden;

        /// <summary>Whether a banner is loaded and not hidden.</summary>
        public static bool Showing => banners.Any(b => b.loaded && !b.hidden);

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => banners.Add(this);

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            hidden = false;
            Debug.Log("AdMob: banner shown");
        }

        public void Show() => hidden = false;
        public void Hide() => hidden = true;
        public void Destroy() => banners.Remove(this);
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("AdMob: interstitial played");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        /// <summary>
        /// Google's SDK shows the video full screen and raises OnAdRewarded and OnAdClosed later,
        /// after the viewer is done; here both fire inside Show, before it returns.
        /// </summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("AdMob: rewarded video played");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId) => initialized = true;

        /// <summary>
        /// Any placement name counts as ready once Initialize has run; Unity Ads answers for each
        /// placement separately, depending on whether an ad has loaded for it.
        /// </summary>
        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: " + placementId + " played");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
