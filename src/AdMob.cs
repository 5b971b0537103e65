/*
 * Puts Google Mobile Ads behind IAd. Init starts the SDK, loads an interstitial and hooks up and
 * loads the single shared rewarded-video object. Each Show method returns false while nothing is
 * loaded and never loads one itself. Reloading is left to the close handlers, so an ad is ready
 * again only after the previous one has closed. The banner is made lazily and afterwards only
 * shown or hidden.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Google AdMob: a banner at the bottom, an interstitial and a rewarded video. Each finished ad is
/// reported to Ads and requested again.
/// </summary>
public class AdMob : IAd
{
    // Google's published test ad units: real ones belong to the publisher's account.
    private const string appId = "ca-app-pub-3940256099942544~3347511713";
    private const string bannerId = "ca-app-pub-3940256099942544/6300978111";
    private const string interstitialId = "ca-app-pub-3940256099942544/1033173712";
    private const string rewardedVideoId = "ca-app-pub-3940256099942544/5224354917";

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    public void Init()
    {
        MobileAds.Initialize(appId);

        requestInterstitial();

        // The rewarded video is one shared instance. The handlers are attached here and removed in
        // OnDestroy, so a second Init adds them again and each event would then reach Ads twice.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        requestRewardedVideo();
    }

    private AdRequest createRequest()
    {
        return new AdRequest.Builder().Build();
    }

    private void requestInterstitial()
    {
        // The previous interstitial is destroyed before the new one is made, because an
        // interstitial object serves only one show.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(createRequest());
    }

    private void requestRewardedVideo()
    {
        rewardBasedVideo.LoadAd(createRequest(), rewardedVideoId);
    }

    public bool ShowBanner()
    {
        // The first call creates and loads the banner, which shows once loaded; later calls only
        // unhide it. Both paths return true, whether or not the banner ever loads.
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
            bannerView.LoadAd(createRequest());
        }
        else
        {
            bannerView.Show();
        }
        return true;
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public bool ShowInterstitial()
    {
        if (interstitial == null || !interstitial.IsLoaded())
        {
            return false;
        }
        interstitial.Show();
        return true;
    }

    public bool ShowRewardedVideo()
    {
        if (rewardBasedVideo == null || !rewardBasedVideo.IsLoaded())
        {
            return false;
        }
        rewardBasedVideo.Show();
        return true;
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Ads is told that the interstitial finished before the next one is requested.
        Ads.Instance.OnInterstitialPlayFinished();
        requestInterstitial();
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Ads.Instance.OnRewardedVideoPlayFinished(true);
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // The rewarded video is reloaded after it closes, whether or not it earned a reward.
        Ads.Instance.OnRewardedVideoClosed();
        requestRewardedVideo();
    }

    /// <summary>
    /// AdMob is not a MonoBehaviour, so this runs only when its owner calls it. The shared
    /// rewarded-video object is not destroyed; only its handlers are unhooked.
    /// </summary>
    public void OnDestroy()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        }
    }
}
