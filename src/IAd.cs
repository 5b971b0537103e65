/// <summary>
/// Ad provider contract. Ads treats a true return from a Show method as shown and stops trying
/// further providers.
/// </summary>
public interface IAd
{
    void Init();
    bool ShowBanner();
    void HideBanner();
    bool ShowInterstitial();
    bool ShowRewardedVideo();
    void OnDestroy();
}
