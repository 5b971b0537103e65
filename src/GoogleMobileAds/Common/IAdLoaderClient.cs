using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using System;

    /// <summary>
    /// Client interface for loading Native Ads.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// OnAdFailedToLoad event.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// OnCustomNativeTemplateAdLoaded event.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Makes a Native Ads request.
        /// </summary>
        /// <param name="request">Ad request</param>
        void LoadAd(AdRequest request);
    }
}
