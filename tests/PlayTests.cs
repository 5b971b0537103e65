/*
 * Plays the game end to end through the Play helpers. Each test starts a fresh launch with no
 * saved prefs, sends input as text commands (strokes, collisions, moves, clicks), advances time
 * with Host.Wait or Host.Step, and then checks the scene by object name, component state,
 * PlayerPrefs and printed output. Timings are checked in pairs that bracket a moment, such as 1.9
 * and 2.1 seconds, so each delay is pinned from both sides. Only Restart keeps saved prefs between
 * launches, and the two settings tests use it for that reason.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The game screen, played from the start.</summary>
public class PlayTests
{
    /// <summary>
    /// Tests read bodyType to tell a waiting object, Static, from a released one, Dynamic.
    /// </summary>
    static Rigidbody2D Body(string name) => Play.Find(name).GetComponent<Rigidbody2D>();

    /// <summary>A stroke that releases the demo ball.</summary>
    static void Release() => Play.Stroke(2.8f, 0.5f, 2f, 0.2f, 1f, -0.1f);

    /// <summary>
    /// Moves the ball to (0, -6.5), below the visible area, then steps one frame so the game
    /// registers that it has fallen out.
    /// </summary>
    static void FallOut()
    {
        Play.Run("move Ball(Clone) 0 -6.5 0 -2");
        Host.Step();
    }

    [Fact]
    public void StartStartsModulesThenShowsMenuDemoAndSavedState()
    {
        // Prefs saved before launch: ball skin 3, seven diamonds and the dark background, all
        // checked once start-up finishes.
        string log = Play.Log(() => Play.NewGame(0.5f, () => {
            PlayerPrefs.SetInt(PrefsName.CurrentBallSkinId, 3);
            PlayerPrefs.SetInt(PrefsName.savedNumberOfDiamonds, 7);
            PlayerPrefs.SetInt(PrefsName.IsDarkBg, 1);
        }));
        // Half a second in, analytics has started but ads have not, so no banner shows yet.
        Assert.True(GameManager.Instance.isAnalysisInited);
        Assert.False(GameManager.Instance.isAdsInited);
        Assert.False(BannerView.Showing);
        Assert.Contains("Firebase: app_open", log);
        var finger = (RectTransform)Play.Find("tutorialFinger").transform;
        Vector2 was = finger.anchoredPosition;

        // Another half second brings every module up and shows the banner, and the tutorial finger
        // has moved.
        Host.Wait(0.5f);

        Assert.True(GameManager.Instance.IsAllModuleInited);
        Assert.True(BannerView.Showing);
        Assert.NotEqual(was, finger.anchoredPosition);
        Assert.True(Play.Shown("start"));
        Assert.True(Play.Shown("leftBoard"));
        Assert.Equal(RigidbodyType2D.Static, Body("Ball(Clone)").bodyType);
        // The saved skin id 3 is expected to show the sprite named skin_4.
        Assert.Equal("skin_4", Play.Find("Ball(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("7", Play.Text("diamonds"));
        // The saved dark background shows icon2 and sets the camera to black at 0.8 alpha.
        Assert.Equal("icon2", Play.Sprite("switchBgBtn"));
        Assert.Equal(new Color(0, 0, 0, 0.8f), Camera.main.backgroundColor);
    }

    [Fact]
    public void StrokeDrawsLineGreysPencilAndReleasesBall()
    {
        Play.NewGame();
        Release();

        // Three stroke points make three line positions and two colliders, one for each segment.
        GameObject line = Assert.Single(Play.Lines());
        Assert.Equal(3, line.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(2, line.transform.Cast<Transform>().Count(t => t.GetComponent<BoxCollider2D>() != null));
        // Only the first pencil is greyed; the second stays usable.
        Assert.Equal("pencil_grey", Play.Sprite("pencil1"));
        Assert.Equal("pencil", Play.Sprite("pencil2"));
        Assert.Equal(RigidbodyType2D.Dynamic, Body("Ball(Clone)").bodyType);
        Assert.False(Play.Shown("start"));
        Assert.False(Play.Shown("tutorialFinger"));
    }

    [Fact]
    public void StrokeCollidersFollowTheSlopeAndNoneInsideANet()
    {
        Play.NewGame();
        // The demo net stands at (-1.03, -1.02); its zone is 0.69 wide each side, 0.44 when turned 45.
        Play.Stroke(1, 1, 2, 2, 1, 3, -1.03f, -1.5f, -0.5f, -1.5f);
        Play.Find("BasketNet(Clone)").transform.eulerAngles = new Vector3(0, 0, 45);
        Play.Stroke(0, -1.5f, -0.5f, -1.5f);

        var lines = Play.Lines();
        var first = lines[0].transform.Cast<Transform>().ToArray();
        // The segment from (1, 1) to (2, 2) lies at 45 degrees with its midpoint at (1.5, 1.5) and
        // a length of √2. The segment from (2, 2) to (1, 3) is expected at 315.
        Assert.Equal(new[] { 45f, 315f }, first.Select(t => (float)System.Math.Round(t.eulerAngles.z)));
        Assert.Equal(new Vector3(1.5f, 1.5f, 0), first[0].position);
        Assert.Equal(System.Math.Sqrt(2), first[0].GetComponent<BoxCollider2D>().size.x, 3);
        // With the net turned 45 degrees, the zone reaches only -1.03 + 0.44 = -0.59, so neither
        // -0.5 nor 0 falls inside and the one segment keeps its collider.
        Assert.Single(lines[1].transform.Cast<Transform>());
    }

    [Fact]
    public void AFourthStrokeIsRefusedAndALineStopsAt71Points()
    {
        Play.NewGame();
        // Eighty points along y 5 from x -3, but the line is expected to stop at 71 positions.
        Play.Stroke(Enumerable.Range(0, 80).SelectMany(i => new[] { -3 + i * 0.05f, 5f }).ToArray());
        Play.Stroke(0, 4, 1, 4);
        // A ball that moved is not judged to rest when the third stroke ends.
        Play.Run("move Ball(Clone) 1 1");
        Play.Stroke(0, 3, 1, 3);
        // Three pencils are used up, so this fourth stroke draws nothing and only three lines
        // remain.
        Play.Stroke(0, 2, 1, 2);

        Assert.Equal(3, Play.Lines().Length);
        Assert.Equal(71, Play.Lines()[0].GetComponent<LineRenderer>().positionCount);
        Assert.Equal(2, Play.Lines()[2].GetComponent<LineRenderer>().positionCount);
        Assert.Equal("pencil_grey", Play.Sprite("pencil3"));
    }

    [Fact]
    public void BallInNetScoresAndTheNextLevelIsBuilt()
    {
        Play.NewGame();
        Release();
        Play.Run("enter Ball(Clone) net");
        Host.Wait(0.45f);
        // At 0.45 seconds the score is not shown yet; by 0.8 it reads 2 for a clean entry.
        Assert.False(Play.Shown("score"));
        Host.Wait(0.35f);
        Assert.Equal("2", Play.Text("score"));

        // A second later, config level 0 is built and the level label reads 1.
        Host.Wait(1);

        LevelData level = Play.Level(0);
        Assert.Equal("1", Play.Text("level"));
        Assert.Equal((Vector3)level.BasketNets[0].pos, Play.Find("net").transform.position);
        Assert.Equal((Vector3)level.Balls[0].pos, Play.Find("Ball(Clone)").transform.position);
        Assert.Equal("pencil", Play.Sprite("pencil1"));
        // The new level's ball is placed first and only becomes dynamic after a further frame.
        Host.Step();
        Assert.Equal(RigidbodyType2D.Dynamic, Body("Ball(Clone)").bodyType);
    }

    [Fact]
    public void ABallThatTouchedAnEdgeScoresOne()
    {
        Play.NewGame();
        Release();
        // A ball that touched an edge before entering the net scores 1 instead of 2.
        Play.Run("hit Ball(Clone) leftEdge");
        Play.Score();
        Assert.Equal("1", Play.Text("score"));
    }

    [Fact]
    public void PastTheLastLevelIndex40IsBuiltWithAllItsParts()
    {
        Play.NewGame();
        // ToLevel calls NextLevel index + 1 times, so passing Count goes one beyond the last
        // config entry, and the test expects index 40 to be built there.
        Play.ToLevel(LevelConfig.Instance.LevelConfigData.Count);

        LevelData level = Play.Level(40);
        GameObject net = Play.Find("BasketNet(Clone)");
        Assert.Equal((Vector3)level.BasketNets[0].pos, net.transform.position);
        Assert.Equal(330, net.transform.eulerAngles.z, 3);
        Assert.True(net.transform.Find("rightBoard").gameObject.activeSelf);
        Assert.False(net.transform.Find("leftBoard").gameObject.activeSelf);
        string[] names = Play.Find("Game").transform.Cast<Transform>().Select(t => t.name).ToArray();
        Assert.Equal(2, names.Count(n => n == "Ball(Clone)"));
        Assert.Equal(2, names.Count(n => n == "Bomb(Clone)"));
        Assert.Equal(1, names.Count(n => n == "Bouncer(Clone)"));
        Assert.Equal(2, names.Count(n => n == "Diamond(Clone)"));
        // Each delayed ball and bomb blinks an alarm until it launches.
        Assert.Single(Host.Roots, go => go.name == "ball_alarm");
        Assert.All(Play.Find("Game").transform.Cast<Transform>().Select(t => t.GetComponent<Bomb>()).Where(b => b != null),
            bomb => Assert.True(bomb.BombAlarm != null));
    }

    [Fact]
    public void ABallFallingOutFailsTheLevel()
    {
        Play.NewGame();
        Release();
        Play.Score();
        FallOut();

        // Failing saves the earlier score of 2 as the high score, and later strokes draw no line.
        Assert.Equal(2, PlayerPrefs.GetInt(PrefsName.highScore, 0));
        Play.Stroke(0, 0, 1, 1);
        Assert.Empty(Play.Lines());
        Host.Wait(1.9f);
        // The continue panel appears between 1.9 and 2.1 seconds after the fall.
        Assert.False(Play.Shown("continue"));
        Host.Wait(0.2f);
        Assert.True(Play.Shown("continue"));
    }

    [Fact]
    public void ABallAtRestWithNoPencilLeftFailsTheLevel()
    {
        Play.NewGame();
        Release();
        // With Release, these are the second and third strokes, so no pencil is left once the
        // third one ends.
        Play.Stroke(0, 4, 1, 4);
        Play.Run("move Ball(Clone) 1 1");
        Play.Stroke(0, 3, 1, 3);
        Host.Wait(0.5f);
        Assert.False(Play.Shown("continue"));

        // The failure waits for the ball to rest and then for the panel delay; it has not shown
        // after 0.5 seconds but has after 3.1.
        Host.Wait(0.6f + 2);

        Assert.True(Play.Shown("continue"));
    }

    [Fact]
    public void ABombBlinksLaunchesAndExplodesPushingBalls()
    {
        Play.NewGame();
        Play.ToLevel(23);
        Bomb bomb = Play.Find("Bomb(Clone)").GetComponent<Bomb>();
        Host.Wait(0.1f);
        // Within 0.1 seconds the alarm is already fading, with alpha below 1; by 1.55 seconds it
        // is gone and the bomb has launched.
        Assert.True(bomb.BombAlarm.GetComponent<SpriteRenderer>().color.a < 1);
        Host.Wait(1.45f);
        Assert.True(bomb.BombAlarm == null);
        Assert.Equal(RigidbodyType2D.Dynamic, Body("Bomb(Clone)").bodyType);

        Vector3 at = Play.Find("Bomb(Clone)").transform.position;
        // Puts the ball 0.5 to the right of the bomb, level with it, before the explosion.
        Play.Run("move Ball(Clone) " + (at.x + 0.5f) + " " + at.y + " 0 0");
        Host.Wait(3.5f);

        // The exploded bomb is deactivated, not destroyed, so Find on its parent still reaches it;
        // the ball is pushed straight away from it at (20, 0).
        Assert.False(Play.Find("Game").transform.Find("Bomb(Clone)").gameObject.activeSelf);
        Assert.Equal(new Vector2(20, 0), Body("Ball(Clone)").velocity);
        Assert.True(Play.Shown("BombParticle(Clone)"));
    }

    [Fact]
    public void ABombInANetKnocksTheNetOutAndFailsTheLevel()
    {
        Play.NewGame();
        Play.ToLevel(23);
        Host.Wait(1.6f);
        Play.Run("enter Bomb(Clone) net");
        Host.Wait(0.6f);
        // A bomb in the net removes the net within 0.6 seconds, and the failure panel follows 2
        // seconds later.
        Assert.Null(Play.Find("net"));
        Assert.False(Play.Find("Game").transform.Find("Bomb(Clone)").gameObject.activeSelf);

        Host.Wait(2);

        Assert.True(Play.Shown("continue"));
    }

    [Fact]
    public void ABallTouchingADiamondAddsOneSaved()
    {
        Play.NewGame();
        Play.ToLevel(27);
        Play.Run("enter Ball(Clone) Diamond(Clone)");

        Assert.Equal("1", Play.Text("diamonds"));
        Assert.Equal(1, PlayerPrefs.GetInt(PrefsName.savedNumberOfDiamonds, 0));
        Assert.Null(Play.Find("Diamond(Clone)"));
        // Taking the diamond shows it on screen, saves it, removes it and plays the pickup sound
        // on the effect source.
        Assert.Equal(Game.Config.GetDiamond, Host.LastPlayed(GamePlay.Instance.AudioEffectSource));
    }

    [Fact]
    public void PauseStopsTimeAndInputUntilResumed()
    {
        Play.NewGame();
        Release();
        Play.Run("click BasketGame onPauseClicked");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Shown("pause"));
        // While paused, neither this stroke nor the restart click changes the scene: the released
        // line stays the only one and the start menu stays hidden.
        Play.Stroke(0, 4, 1, 4);
        Play.Run("click BasketGame onRestartClicked");
        Host.Step();
        Assert.Single(Play.Lines());
        Assert.False(Play.Shown("start"));

        // A second pause click resumes, restoring the time scale and hiding the pause panel.
        Play.Run("click BasketGame onPauseClicked");

        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Shown("pause"));
    }

    [Fact]
    public void BackgroundSwitchIsSavedAndRestoredAtTheNextStart()
    {
        Play.NewGame();
        Assert.Equal("icon1", Play.Sprite("switchBgBtn"));
        Play.Run("click BasketGame OnLightClicked");
        Assert.Equal("icon2", Play.Sprite("switchBgBtn"));
        Assert.Equal(new Color(0, 0, 0, 0.8f), Camera.main.backgroundColor);

        // Restart keeps prefs, so the dark background chosen above comes back at launch.
        Play.Restart();

        Assert.Equal("icon2", Play.Sprite("switchBgBtn"));
        Assert.Equal(new Color(0, 0, 0, 0.8f), Camera.main.backgroundColor);
    }

    [Fact]
    public void SoundSwitchIsSavedAndRestoredAtTheNextStart()
    {
        Play.NewGame();
        Play.Run("click BasketGame onSettingClicked soundBtn");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("sound_close", Play.Sprite("soundBtn"));

        // The muted volume is restored at the next launch; clicking again unmutes and plays the
        // click sound.
        Play.Restart();
        Assert.Equal(0, AudioListener.volume);
        Play.Run("click BasketGame onSettingClicked soundBtn");

        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("sound_open", Play.Sprite("soundBtn"));
        Assert.Equal(Game.Config.ButtonClickSound, Host.LastPlayed(GamePlay.Instance.ButtonEffectSource));
    }
}
