using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every level's layout, loaded once from the text asset LevelConfig.
/// </summary>
[System.Serializable]
public class LevelConfig
{
    static LevelConfig instance;

    public List<LevelData> LevelConfigData = new List<LevelData>();

    public static LevelConfig Instance
    {
        get
        {
            if (instance == null)
            {
                TextAsset asset = Resources.Load<TextAsset>("LevelConfig");
                instance = JsonUtility.FromJson<LevelConfig>(asset.text);
            }
            return instance;
        }
    }
}

/// <summary>
/// One level: a list left out of the config stays empty.
/// </summary>
[System.Serializable]
public class LevelData
{
    public List<BasketNetData> BasketNets = new List<BasketNetData>();
    public List<BallData> Balls = new List<BallData>();
    public List<BombData> Bombs = new List<BombData>();
    public List<BouncerData> Bouncers = new List<BouncerData>();
    public List<DiamondData> Diamonds = new List<DiamondData>();
}
