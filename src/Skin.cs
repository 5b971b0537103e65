/*
 * Reads both skin lists from the SkinConfig JSON asset through a private nested class, then loads
 * the chosen ids from PlayerPrefs, with 0 when a key is unset. The getters index the lists with
 * those ids and load sprites from Resources by the stored paths.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ball and line skins from the text asset SkinConfig, and the ones the player has chosen.
/// Made once by Game.Skin.
/// </summary>
public class Skin
{
    [System.Serializable]
    class SkinConfig
    {
        public List<SkinData> BallSkinDataList = new List<SkinData>();
        public List<SkinLineData> LineSkinDataList = new List<SkinLineData>();
    }

    public List<SkinData> BallSkinDataList;
    public List<SkinLineData> LineSkinDataList;

    public int CurrentBallSkinId { get; set; }
    public int CurrentLineSkinId { get; set; }

    Skin()
    {
        TextAsset asset = Resources.Load<TextAsset>("SkinConfig");
        SkinConfig config = JsonUtility.FromJson<SkinConfig>(asset.text);
        BallSkinDataList = config.BallSkinDataList;
        LineSkinDataList = config.LineSkinDataList;

        CurrentBallSkinId = PlayerPrefs.GetInt(PrefsName.CurrentBallSkinId, 0);
        CurrentLineSkinId = PlayerPrefs.GetInt(PrefsName.CurrentLineSkinId, 0);
    }

    public Sprite GetCurrentBallSprite()
    {
        // The id is used as a list index: id 2 gives the third entry, and an id past the end of
        // the list throws.
        return Resources.Load<Sprite>(BallSkinDataList[CurrentBallSkinId].Src);
    }

    public Sprite GetCurrentBigBallSprite()
    {
        return Resources.Load<Sprite>(BallSkinDataList[CurrentBallSkinId].BigSrc);
    }

    public void setLineSkin(LineRenderer lr)
    {
        SkinLineData data = LineSkinDataList[CurrentLineSkinId];
        Color color;
        // A colour string that fails to parse leaves that end of the line renderer unchanged.
        if (ColorUtility.TryParseHtmlString(data.StartColor, out color))
        {
            lr.startColor = color;
        }
        if (ColorUtility.TryParseHtmlString(data.EndColor, out color))
        {
            lr.endColor = color;
        }
    }
}
