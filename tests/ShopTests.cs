/*
 * Drives the Market scene through the Play and Host helpers: each test seeds PlayerPrefs in
 * Play.NewGame, opens the market, clicks items by name and checks drawn sprites, texts, saved
 * prefs and what the game uses afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Market scene.</summary>
public class ShopTests
{
    /// <summary>
    /// Reads the sprite name on the item's frame or skin child, so selection and lock state are
    /// checked as drawn.
    /// </summary>
    static string Frame(string item) => Play.Find(item).transform.Find("frame").GetComponent<Image>().sprite.name;
    static string Skin(string item) => Play.Find(item).transform.Find("skin").GetComponent<Image>().sprite.name;

    static void OpenMarket()
    {
        // Two host steps follow the click before any test checks Host.Scene.
        Play.Run("click BasketGame onMarketClicked");
        Host.Step();
        Host.Step();
    }

    [Fact]
    public void ShopSelectsAndUnlocksSkinsThatTheGameThenUses()
    {
        Play.NewGame(1, () => {
            PlayerPrefs.SetInt(PrefsName.savedNumberOfDiamonds, 100);
            PlayerPrefs.SetInt(PrefsName.LinesSkin + 3, (int)SkinType.Open);
        });
        OpenMarket();
        Assert.Equal("Market", Host.Scene);
        Transform content = Play.Find("ballScroll").transform.Find("viewport/content");
        Assert.Equal(24, content.Cast<Transform>().Count());
        Assert.Equal(new Vector3(-85, -224, 0), content.Find("6").localPosition);
        // Item 1 starts selected; item 2 stays locked, and clicking it only plays the lock sound.
        Assert.Equal("pic_select", Frame("1"));
        Assert.Equal("icon_lock", Skin("2"));

        Play.Run("click 2 onItemClicked");
        Assert.Equal(Game.Config.SelectLockItem, Host.LastPlayed(GamePlay.Instance.ButtonEffectSource));
        Assert.Equal("icon_lock", Skin("2"));

        // Item names and ball prefs keys are one-based while skin ids are zero-based; with skin 0
        // selected the unlock must pick another id, which becomes Selected while item 1 drops to
        // Open.
        Play.Run("click Market onRandomBallsOrLinesClicked");
        int id = Game.Skin.CurrentBallSkinId;
        Assert.NotEqual(0, id);
        Assert.Equal("pic_select", Frame("" + (id + 1)));
        Assert.Equal((int)SkinType.Selected, PlayerPrefs.GetInt(PrefsName.BallsSkin + (id + 1), 0));
        Assert.Equal((int)SkinType.Open, PlayerPrefs.GetInt(PrefsName.BallsSkin + 1, 0));
        Assert.Equal("skin_" + (id + 1), Play.Find("bigBall").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("0", Play.Text("diamonds"));
        Assert.False(Play.Find("random").GetComponent<Button>().interactable);

        // Diamonds read 20 after the video and the line pick, so selecting the seeded Open line
        // skin 3 cost nothing.
        Play.Run("click Market onWatchVideoClicked", "click Market onLineTabClicked", "click 3 onItemClicked", "click Market onBackClicked");
        Host.Wait(0.1f);

        Assert.Equal("basketGame", Host.Scene);
        Assert.Equal("20", Play.Text("diamonds"));
        Assert.Equal("skin_" + (id + 1), Play.Find("Ball(Clone)").GetComponent<SpriteRenderer>().sprite.name);
        Play.Stroke(0, 0, 1, 1);
        // Item 3 on the line tab maps to LineSkinDataList[2].
        ColorUtility.TryParseHtmlString(Game.Skin.LineSkinDataList[2].EndColor, out Color end);
        Assert.Equal(end, Play.Lines()[0].GetComponent<LineRenderer>().endColor);
    }

    [Fact]
    public void RandomUnlockIsRefundedWhenNothingIsLocked()
    {
        Play.NewGame(1, () => {
            PlayerPrefs.SetInt(PrefsName.savedNumberOfDiamonds, 100);
            for (int i = 1; i <= 24; i++)
            {
                PlayerPrefs.SetInt(PrefsName.BallsSkin + i, (int)SkinType.Open);
            }
        });
        OpenMarket();

        // All 24 ball skins are Open, so the 100 diamonds are refunded and skin id stays 0.
        Play.Run("click Market onRandomBallsOrLinesClicked");

        Assert.Equal("100", Play.Text("diamonds"));
        Assert.Equal(0, Game.Skin.CurrentBallSkinId);
    }
}
