/*
 * Asset holding tuning values, prefabs, audio clips and theme data, read through Game.Config after
 * Load pulls it from Resources. GetObstacleColor maps a tile value onto a colour gradient defined
 * by the TileColors stops. GetThemeConfig looks up a theme by Id through a dictionary built on its
 * first call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameConfig : ScriptableObject
{
    [System.Serializable]
    public struct ObstacleColor
    {
        public int startValue;
        public Color startColor;
    }
    public ObstacleColor[] TileColors;
    public Color TileNumberColors;
    public Color TileNumberColorsPro;

    [Header("--- 基本配置 ---")]
    public int RowNum = 10;
    public int ColNum = 7;
    public int CoinVideoChancePerDay = 50;
    /// <summary>
    /// 玩家关卡失败等待多久才显示快速过关
    /// </summary>
    public float TimeToShowFastForward = 6f;
    /// <summary>
    /// 复活次数
    /// </summary>
    public int MaxReliveChance = 1;
    /// <summary>
    /// 指示的存在时间,s,要不然没有动画分散注意力,玩家会不知道要干什么
    /// </summary>
    public float GuideRemainTime = 5f;
    /// <summary>
    /// tipbox的展示时间
    /// </summary>
    public float TipboxShowTime = 1f;
    /// <summary>
    /// tipbox的淡出时间
    /// </summary>
    public float TipboxFadeTime = 1.5f;

    [Header("--- Prefabs ---")]
    public GameObject PathBallPrefab;
    public GameObject RowPrefab;
    public GameObject LaserPrefab;

    public ThemeConfig[] ThemeConfigs;

    [Header("--- Audio ---")]
    public AudioClip SelectUnLockItem;
    public AudioClip SelectLockItem;
    public AudioClip BallShot;
    public AudioClip DrawLine;
    public AudioClip BallCollision;
    public AudioClip BallAdd2;
    public AudioClip BallAdd1;
    public AudioClip BallDisappear;
    public AudioClip GetDiamond;
    public AudioClip Bomb;
    public AudioClip BombCollision;
    public AudioClip Bombboom;

    public AudioClip Relive;
    public AudioClip ButtonClickSound;

    [Header("--- Challenge Audio ---")]
    public AudioClip BatterySoundPro;
    public AudioClip MovetableSoundPro;
    public AudioClip CleanSoundPro;
    public AudioClip StarSoundPro;
    public AudioClip StageSoundPro;
    public AudioClip KeySoundPro;
    public AudioClip End0SoundPro;
    public AudioClip End1SoundPro;

    [Header("--- Tipbox ---")]
    public GameObject TipboxPrefab;

    private void OnEnable()
    {
        
    }



    public static GameConfig Load()
    {
        // Resources.Load looks for an asset at the path "GameConfig" inside a Resources folder and
        // returns null if there is none.
        var gameConfig = Resources.Load<GameConfig>("GameConfig");

        return gameConfig;
    }

    public Color GetObstacleColor(int value)
    {
        // TileColors must be non-empty, since index 0 is read first, and sorted by ascending
        // startValue for the segment search to work. Example: stops 0 → red and 10 → blue with
        // value 4 skip both end checks, match the pair (0, 10) and give percent 4/10 = 0.4, a
        // colour 40% of the way from red to blue.
        var len = TileColors.Length;

        if (value <= TileColors[0].startValue)
        {
            return TileColors[0].startColor;
        }
        if (value >= TileColors[len-1].startValue)
        {
            return TileColors[len-1].startColor;
        }
        for (var i = 0; i < len - 1; i++)
        {
            var startValue = TileColors[i].startValue;
            var endValue = TileColors[i + 1].startValue;

            if (startValue <= value && value <= endValue)
            {
                var percent =
                    (float)(value - startValue) /
                    (endValue - startValue);
                var color = Color.Lerp(TileColors[i].startColor, TileColors[i + 1].startColor, percent);
                return color;
            }
        }

        // Reached only when no adjacent pair brackets the value, for example when the startValues
        // are not in ascending order.
        return Color.white;
    }

    [System.Serializable]
    public struct ThemeConfig
    {
        public int Id;

        public Color MainMenuColorUp;
        public Color MainMenuColorDown;
        public Color GameBgColor;
        public Sprite GameBgSprite;

        public Sprite MoveSquareSprite;
        public Sprite TurretAllDirction;
        public Sprite TurretHorizontal;
        public Sprite TurretLeftDiagonal;
        public Sprite TurretRightDiagonal;
        public Sprite TurretVertical;
    }
    /// <summary>
    /// Unity does not serialize this field, so it lives only in memory; once built, later edits to
    /// ThemeConfigs are not reflected.
    /// </summary>
    private Dictionary<int, ThemeConfig> themeConfigDict;

    public ThemeConfig GetThemeConfig(int id)
    {
        if (themeConfigDict == null)
        {
            themeConfigDict = new Dictionary<int, ThemeConfig>();
            foreach (var themeConfig in ThemeConfigs)
            {
                // Add throws if two themes share an Id.
                themeConfigDict.Add(themeConfig.Id, themeConfig);
            }
        }
        // An Id with no matching theme throws KeyNotFoundException.
        return themeConfigDict[id];
    }
}
