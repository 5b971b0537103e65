using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and plays it through its host commands.</summary>
static class Play
{
    /// <summary>A first launch on a fresh device: no saved prefs, then seconds of frames.</summary>
    public static void NewGame(float seconds = 1, Action savedBefore = null)
    {
        PlayerPrefs.DeleteAll();
        savedBefore?.Invoke();
        Game.PlayTimes = 0;
        Game.Skin.CurrentBallSkinId = PlayerPrefs.GetInt(PrefsName.CurrentBallSkinId, 0);
        Game.Skin.CurrentLineSkinId = PlayerPrefs.GetInt(PrefsName.CurrentLineSkinId, 0);
        Restart(seconds);
    }

    /// <summary>The next launch: the saved prefs stay.</summary>
    public static void Restart(float seconds = 1)
    {
        Host.Reset();
        Scenes.Start();
        Host.Wait(seconds);
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Commands.Run(line);
        }
    }

    /// <summary>A stroke through world points (100 screen pixels a unit, centre 360, 640).</summary>
    public static void Stroke(params float[] xy)
    {
        string At(int i) => (100 * xy[i] + 360) + " " + (100 * xy[i + 1] + 640);
        Run("down " + At(0));
        for (int i = 2; i < xy.Length; i += 2)
        {
            Run("drag " + At(i));
        }
        Run("up " + At(xy.Length - 2));
    }

    /// <summary>Puts the ball into the net and waits for the score and the next level.</summary>
    public static void Score()
    {
        Run("enter Ball(Clone) net");
        Host.Wait(2);
    }

    /// <summary>Builds levels until the given config index is on screen.</summary>
    public static void ToLevel(int index)
    {
        for (int i = 0; i <= index; i++)
        {
            BasketGame.Instance.NextLevel();
        }
        Host.Step();
    }

    public static GameObject Find(string name) => Host.Find(name);
    public static bool Shown(string name) => Host.Find(name) != null;
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static string Sprite(string name) => Find(name).GetComponent<Image>().sprite.name;
    public static GameObject[] Lines() => Find("BasketGame").transform.Cast<Transform>().Where(t => t.name == "Line(Clone)").Select(t => t.gameObject).ToArray();
    public static LevelData Level(int index) => LevelConfig.Instance.LevelConfigData[index];

    /// <summary>What the game and the stand-ins print while the action runs.</summary>
    public static string Log(Action action)
    {
        var was = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(was);
        }
        return log.ToString();
    }
}
