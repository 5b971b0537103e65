/*
 * Checks the continue countdown, relive, interstitial pacing, result view, video diamonds,
 * remove-ads purchase, analytics and the tip by driving the game with Play commands and Host time
 * in seconds, reading ad and analytics calls from the text Play.Log captures.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The continue and result views, analytics and the tip.</summary>
public class ViewTests
{
    static Text TipText => Play.Find("Tip").transform.Find("Tip").GetComponent<Text>();

    /// <summary>
    /// The key carries today's short date, so the video-chance counter is kept per day.
    /// </summary>
    static string ChanceKey => PrefsName.CoinVideoChance + DateTime.Now.ToShortDateString();

    /// <summary>Releases the demo ball, scores it, then lets the next ball fall out.</summary>
    static void ScoreThenFail()
    {
        Play.Stroke(2.8f, 0.5f, 2f, 0.2f);
        Play.Score();
        // Moving the next ball below the field and waiting 2.1 seconds makes it count as a miss,
        // which opens the continue view.
        Play.Run("move Ball(Clone) 0 -6.5 0 -2");
        Host.Wait(2.1f);
    }

    static void ToResult()
    {
        ScoreThenFail();
        // A further 5.1 seconds lets the continue countdown, which starts at 5, run out into the
        // result view.
        Host.Wait(5.1f);
    }

    [Fact]
    public void ContinueCountsDownToTheResultView()
    {
        Play.NewGame();
        ScoreThenFail();
        Assert.Equal("5", Play.Text("countDown"));
        Host.Wait(1);
        Assert.Equal("4", Play.Text("countDown"));

        string log = Play.Log(() => Host.Wait(4.1f));

        Assert.False(Play.Shown("continue"));
        Assert.True(Play.Shown("result"));
        Assert.DoesNotContain("interstitial", log);
    }

    [Fact]
    public void ReliveGoesOnAtTheNextLevelOnlyOnce()
    {
        Play.NewGame();
        ScoreThenFail();
        // Reliving moves on to level 2; after 6 seconds play resumes, and the next miss skips the
        // continue view, so a relive is offered once per run.
        Play.Run("click continue onReliveClicked");
        Assert.Equal("2", Play.Text("level"));
        Assert.Equal(Game.Config.Relive, Host.LastPlayed(GamePlay.Instance.ButtonEffectSource));
        Host.Wait(6);
        Assert.True(Play.Shown("play"));

        Play.Run("move Ball(Clone) 0 -6.5 0 -2");
        Host.Wait(2.1f);

        Assert.False(Play.Shown("continue"));
        Assert.True(Play.Shown("result"));
    }

    [Fact]
    public void ARestartAfterAReliveOffersTheContinueAgain()
    {
        Play.NewGame();
        ScoreThenFail();
        // Restarting after a relive resets that limit, so the next miss offers the continue again.
        Play.Run("click continue onReliveClicked", "click BasketGame onRestartClicked");
        Host.Step();

        ScoreThenFail();

        Assert.True(Play.Shown("continue"));
    }

    [Fact]
    public void EveryFifthPlayShowsAnInterstitialBeforeTheResult()
    {
        Play.NewGame();
        // Play.NewGame plus four restarts make five plays, so the fifth result is preceded by an
        // interstitial.
        for (int i = 0; i < 4; i++)
        {
            Play.Run("click BasketGame onRestartClicked");
        }
        Host.Step();
        ScoreThenFail();

        string log = Play.Log(() => Host.Wait(5.1f));

        Assert.Contains("AdMob: interstitial played", log);
        Assert.True(Play.Shown("result"));
    }

    [Fact]
    public void ResultShowsScoresGivesVideoDiamondsAndRestarts()
    {
        Play.NewGame();
        ToResult();
        Assert.Equal("2", Play.Text("resultScore"));
        Assert.Equal("BEST 2", Play.Text("bestScore"));

        // One video adds and saves 20 diamonds and leaves today's counter at 4.
        Play.Run("click result onWatchVideoClicked");
        Assert.Equal("20", Play.Text("diamonds"));
        Assert.Equal(20, PlayerPrefs.GetInt(PrefsName.savedNumberOfDiamonds, 0));
        Assert.Equal(4, PlayerPrefs.GetInt(ChanceKey, 0));

        Play.Run("click result onHomeBtnClicked");
        Host.Step();
        Assert.True(Play.Shown("start"));
        Assert.False(Play.Shown("result"));
        Assert.Equal(RigidbodyType2D.Static, Play.Find("Ball(Clone)").GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void VideoDiamondsStopWhenTodaysChancesRunOut()
    {
        // Seeding one chance lets only the first of two video clicks pay, and the counter falls to
        // 0.
        Play.NewGame(1, () => PlayerPrefs.SetInt(ChanceKey, 1));
        ToResult();
        Play.Run("click result onWatchVideoClicked", "click result onWatchVideoClicked");

        Assert.Equal("20", Play.Text("diamonds"));
        Assert.Equal(0, PlayerPrefs.GetInt(ChanceKey, -1));
    }

    [Fact]
    public void RemoveAdsUnpaidShowsATipAndPaidHidesAdsForGood()
    {
        Play.NewGame();
        ToResult();
        // Payments fail by default, giving the tip and keeping ads; once ApprovesPayments is set,
        // NoAds is saved as 1 and the banner stays hidden even after Play.Restart.
        Play.Run("click result onRemoveADSClicked");
        Assert.Equal("Purchase failed", TipText.text);
        Assert.Equal(0, PlayerPrefs.GetInt(PrefsName.NoAds, 0));
        Assert.True(Play.Shown("removeAds"));
        Assert.True(BannerView.Showing);

        StandardPurchasingModule.ApprovesPayments = true;
        Play.Run("click result onRemoveADSClicked");
        Assert.Equal(1, PlayerPrefs.GetInt(PrefsName.NoAds, 0));
        Assert.False(Play.Shown("removeAds"));
        Assert.False(BannerView.Showing);

        Play.Restart();
        Assert.False(BannerView.Showing);
    }

    [Fact]
    public void AnalyticsEventsGoToFacebookAndFirebase()
    {
        Play.NewGame();
        string log = Play.Log(() => Play.Run("click BasketGame onRateClicked"));
        Assert.Contains("Facebook: click_thumbup_button", log);
        Assert.Contains("Firebase: click_thumbup_button", log);

        // Each event reaches both services, with the score sent as fb_num_items to Facebook and as
        // score to Firebase.
        log = Play.Log(() => Analysis.Instance.OnScoreChanged(3));

        Assert.Contains("Facebook: score_changed fb_num_items=3", log);
        Assert.Contains("Firebase: score_changed score=3", log);
    }

    [Fact]
    public void TipShowsFadesAfterASecondAndHides()
    {
        Play.NewGame();
        Tip.Instance.ShowTip("hello");
        Assert.Equal("hello", TipText.text);
        // The tip stays fully opaque up to about one second, is fading by 1.25 seconds and is
        // hidden by 1.55.
        Host.Wait(0.9f);
        Assert.Equal(1, TipText.color.a);
        Host.Wait(0.35f);
        Assert.True(TipText.color.a < 1);

        Host.Wait(0.3f);

        Assert.False(Play.Shown("Tip"));
    }
}
