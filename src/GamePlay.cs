using System.Collections;
using UnityEngine;

/// <summary>
/// Lives on the GameManager object, kept across scenes: the game's audio sources and the saved
/// settings that every scene reads.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;

    public AudioSource BgMusicSource;
    public AudioSource DrawLineSource;
    public AudioSource AudioEffectSource;
    public AudioSource ButtonEffectSource;

    [HideInInspector]
    public bool isNoAds = false;
    /// <summary>
    /// Rewarded videos for diamonds left today; saved under a key suffixed with today's short date.
    /// </summary>
    [HideInInspector]
    public int coinVideoChanceToday;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        isNoAds = PlayerPrefs.GetInt(PrefsName.NoAds, 0) == 1;
        string day = System.DateTime.Now.ToShortDateString();
        coinVideoChanceToday = PlayerPrefs.GetInt(PrefsName.CoinVideoChance + day, Game.Config.CoinVideoChancePerDay);

        AudioListener.volume = PlayerPrefs.GetInt(PrefsName.SoundOff, 0) == 1 ? 0 : 1;
        DrawLineSource.clip = Game.Config.DrawLine;

        Analysis.Instance.OnEnterGame();
        StartCoroutine(showBannerWhenReady());
    }

    IEnumerator showBannerWhenReady()
    {
        while (!GameManager.Instance.IsAllModuleInited)
        {
            yield return null;
        }
        if (!isNoAds)
        {
            Ads.Instance.ShowBanner();
        }
    }
}
