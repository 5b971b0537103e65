/*
 * Forwards game and UI events to two analytics backends, the Facebook SDK and Firebase Analytics,
 * through one scene object. Awake publishes the component in the static Instance field. Init then
 * starts the Facebook SDK, and the event methods can be called after that. Almost every event
 * method sends the same event name to both backends. Numeric values are turned into strings before
 * they are sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Firebase.Analytics;

public class Analysis : MonoBehaviour {
    public static Analysis Instance;
    private readonly string fb_event = "fb_mobile_custom_event";
    private readonly string firebase_event = "firebase_custom_event";

    void Awake()
    {
        // Each Awake overwrites Instance, so the most recently awakened component is the one other
        // code reaches.
        Instance = this;
    }

    public void Init()
    {
        // FB.Init is asynchronous and reports back through FB_InitCallback. The else branch covers
        // Init being called again after the SDK is already up.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(FB_InitCallback, FB_OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }

        // The flag is set as soon as FB.Init returns, before the callback has run, so it records
        // that initialization was requested rather than finished.
        GameManager.Instance.isAnalysisInited = true;
    }

    private void FB_InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// The SDK calls this when its own UI covers or uncovers the game. A time scale of 0 freezes
    /// all scaled time until the SDK reports that the game is shown again.
    /// </summary>
    private void FB_OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    public void OnLoading()
    {
        FirebaseAnalytics.LogEvent("loading");
    }

    public void OnEnterGame()
    {
        // Facebook gets the standard activation event with a description parameter, while Firebase
        // gets its predefined app open event.
        FB.LogAppEvent(AppEventName.ActivatedApp, null,
            new Dictionary<string, object>(){
                { "fb_description","[GamePlay.Start]: enter game"},
            });
        Debug.Log("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
    }

    public void OnStartGamePlay()
    {
        FB.LogAppEvent("start_to_play_game");
        FirebaseAnalytics.LogEvent("start_to_play_game");
    }

    public void OnCoinChanged(int coin)
    {
        // The count is sent as a string, so a coin value of 250 becomes "250". Facebook gets it as
        // fb_num_items and Firebase gets it as the "coin" parameter.
        FB.LogAppEvent("coin_changed",
            null,
            new Dictionary<string, object>(){
                { "fb_num_items", coin+""},
            });
        FirebaseAnalytics.LogEvent("coin_changed", "coin", coin+"");
    }

    public void OnScoreChanged(int score)
    {
        FB.LogAppEvent("score_changed",
            null,
            new Dictionary<string, object>(){
                { "fb_num_items", score + "" },
            });
        FirebaseAnalytics.LogEvent("score_changed", "score", score+"");
    }

    public void OnBallNumChanged(int balls)
    {
        FB.LogAppEvent("ball_num_changed",
            null,
            new Dictionary<string, object>(){
                { "fb_num_items", balls + "" },
            });
        FirebaseAnalytics.LogEvent("ball_num_changed", "ball_num", balls+"");
    }

    public void OnClickShopButton()
    {
        FB.LogAppEvent("click_shop_button");
        FirebaseAnalytics.LogEvent("click_shop_button");
    }

    public void OnClickNoAdsButton()
    {
        FB.LogAppEvent("click_no_ads_button");
        FirebaseAnalytics.LogEvent("click_no_ads_button");
    }

    public void OnClickRankButton()
    {
        FB.LogAppEvent("click_rank_button");
        FirebaseAnalytics.LogEvent("click_rank_button");
    }

    public void OnClickThumbupButton()
    {
        FB.LogAppEvent("click_thumbup_button");
        FirebaseAnalytics.LogEvent("click_thumbup_button");
    }

    public void OnClickRestartButton()
    {
        FB.LogAppEvent("click_restart_button");
        FirebaseAnalytics.LogEvent("click_restart_button");
    }

    public void OnClickReliveButton()
    {
        FB.LogAppEvent("click_relive_button");
        FirebaseAnalytics.LogEvent("click_relive_button");
    }

    public void OnReliveSuccess()
    {
        FB.LogAppEvent("relive_success");
        FirebaseAnalytics.LogEvent("relive_success");
    }

    public void OnShowRewardedVideoFailedWhenRelive()
    {
        FB.LogAppEvent("show_rewarded_video_failed_when_relive");
        FirebaseAnalytics.LogEvent("show_rewarded_video_failed_when_relive");
    }

    public void OnWatchVideoCoinSucc()
    {
        // The click handler below logs the 010 name and this success handler logs the 011 name.
        FB.LogAppEvent("jy_real_lookTV_money_011");
        FirebaseAnalytics.LogEvent("jy_real_lookTV_money_011");
    }

    public void OnClickWatchVideoCoin()
    {
        FB.LogAppEvent("jy_real_lookTV_money_010");
        FirebaseAnalytics.LogEvent("jy_real_lookTV_money_010");
    }
}
