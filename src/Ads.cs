/*
 * Routes ad requests through a list of providers, AdMob first and then Unity Ads, and reports
 * results back to callers through one stored callback per ad kind. Awake publishes the component
 * as the static Instance. Init must run before ShowBanner or HideBanner, which use the AdMob field
 * directly. Interstitials and rewarded videos go to each provider in turn until one returns true.
 * A rewarded video's result reaches the caller only when OnRewardedVideoClosed is called, carrying
 * the reward flag last recorded by OnRewardedVideoPlayFinished.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// GoogleAdmob Ad
/// </summary>
public class Ads : MonoBehaviour
{
    public static Ads Instance;
    private IAd admob;
    private IAd unityAd;


    /// <summary>
    /// Providers in the order they are tried, so AdMob gets the first chance at every interstitial
    /// and rewarded video.
    /// </summary>
    private readonly List<IAd> ads = new List<IAd>();
    /// <summary>
    /// isReqSucc is false when no provider could play a video. isRewarded is the flag last passed
    /// to OnRewardedVideoPlayFinished.
    /// </summary>
    public delegate void RewardedVideoCallbackDelegate(bool isReqSucc, bool isRewarded);

    public delegate void InterstitialCallbackDelegate();

    public enum RewardedVideoType
    {
        relive = 0,
        pay = 1,
    }

    /// <summary>
    /// Only one pending callback is kept per ad kind, so a new Show call replaces an earlier one
    /// that has not fired yet.
    /// </summary>
    private RewardedVideoCallbackDelegate rewardVideoCallback;
    private InterstitialCallbackDelegate interstitialCallback;


    private bool isRewardVideoPlayFinished;
    private bool isRewarded;

    private void Awake()
    {
        Instance = this;
    }


    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Clearing the list first means a repeated Init does not register the providers twice. The
    /// last step sets the GameManager flag that marks ads as ready.
    /// </summary>
    public void Init()
    {
        ads.Clear();
        admob = new AdMob();
        admob.Init();
        ads.Add(admob);

        unityAd = new UnityAds();
        unityAd.Init();
        ads.Add(unityAd);

        GameManager.Instance.isAdsInited = true;
    }

    public void ShowBanner()
    {
        admob.ShowBanner();
    }

    public void HideBanner()
    {
        admob.HideBanner();
    }

    /// <summary>
    /// 插屏广告
    /// </summary>
    /// <param name="callback"></param>
    public void ShowInterstitial(InterstitialCallbackDelegate callback)
    {
        interstitialCallback = callback;

        bool hasShowInterstitial = false;
        foreach (var ad in ads)
        {
            if (ad.ShowInterstitial())
            {
                hasShowInterstitial = true;
                break;
            }
        }

        // When no provider shows an ad, the callback runs at once, so the caller continues the
        // same way whether or not an ad appeared.
        if (!hasShowInterstitial)
        {
            OnInterstitialPlayFinished();
        }
    }

    /// <summary>
    /// The callback is cleared after it is invoked, so it fires at most once for each
    /// ShowInterstitial.
    /// </summary>
    public void OnInterstitialPlayFinished()
    {
        if (interstitialCallback != null)
        {
            interstitialCallback();
            interstitialCallback = null;
        }
    }

    public void ShowRewardedVideo(RewardedVideoCallbackDelegate callback)
    {
        //保存回调函数,视频播放完成之后,自动执行细节由用户自己控制
        rewardVideoCallback = callback;
        // These are reset before any provider is tried, so a reward from an earlier video cannot
        // reach this video's callback.
        isRewardVideoPlayFinished = false;
        isRewarded = false;

        bool hasShowRewardedVideo = false;
        foreach (var ad in ads)
        {
            if (ad.ShowRewardedVideo())
            {
                hasShowRewardedVideo = true;
                break;
            }
        }

        // When no provider can play a video, the callback gets (false, false) at once and an
        // analytics failure event is logged.
        if (!hasShowRewardedVideo)
        {
            if (rewardVideoCallback != null)
            {
                rewardVideoCallback(false, false);
                rewardVideoCallback = null;
            }

            Analysis.Instance.OnShowRewardedVideoFailedWhenRelive();
        }
    }


    #region 回调函数

    /// <summary>
    /// This method only records the outcome. The callback waits for OnRewardedVideoClosed, so the
    /// caller resumes after the video is dismissed.
    /// </summary>
    public void OnRewardedVideoPlayFinished(bool isRewarded)
    {
        isRewardVideoPlayFinished = true;
        this.isRewarded = isRewarded;
    }

    /// <summary>
    /// Reports (true, isRewarded). If OnRewardedVideoPlayFinished never came, isRewarded is still
    /// false from the reset in ShowRewardedVideo.
    /// </summary>
    public void OnRewardedVideoClosed()
    {
        if (rewardVideoCallback != null)
        {
            rewardVideoCallback(true, isRewarded);
            rewardVideoCallback = null;
        }


        isRewardVideoPlayFinished = false;
    }

    #endregion

    /// <summary>
    /// Each provider in the list gets its OnDestroy call when this component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        foreach (var ad in ads)
        {
            ad.OnDestroy();
        }
    }
}
