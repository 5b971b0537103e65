/*
 * Puts Unity Ads behind the IAd interface. Each Show method checks that its placement is ready and
 * returns false if not; otherwise it shows the ad and returns true, and the end of play reaches
 * Ads.Instance through the show callback. Banners are not offered.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads: an interstitial through the placement "video" and a rewarded video through
/// "rewardedVideo"; no banner.
/// </summary>
public class UnityAds : IAd
{
    // The publisher's Unity Ads game id belongs here.
    private const string gameId = "";
    private const string interstitialPlacement = "video";
    private const string rewardedVideoPlacement = "rewardedVideo";

    public void Init()
    {
        Advertisement.Initialize(gameId);
    }

    public bool ShowBanner()
    {
        // No banner is shown, so callers are told none came up.
        return false;
    }

    public void HideBanner()
    {
    }

    public bool ShowInterstitial()
    {
        if (!Advertisement.IsReady(interstitialPlacement))
        {
            return false;
        }
        // The callback ignores the result, so Ads hears the end whether the video finished, was
        // skipped or failed.
        Advertisement.Show(interstitialPlacement, new ShowOptions {
            resultCallback = result => Ads.Instance.OnInterstitialPlayFinished()
        });
        return true;
    }

    public bool ShowRewardedVideo()
    {
        if (!Advertisement.IsReady(rewardedVideoPlacement))
        {
            return false;
        }
        Advertisement.Show(rewardedVideoPlacement, new ShowOptions {
            resultCallback = result => {
                // Only a fully watched video passes true; the close is reported after the result.
                Ads.Instance.OnRewardedVideoPlayFinished(result == ShowResult.Finished);
                Ads.Instance.OnRewardedVideoClosed();
            }
        });
        return true;
    }

    public void OnDestroy()
    {
    }
}
