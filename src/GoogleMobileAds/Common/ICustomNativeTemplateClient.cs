using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client interface for manipulating Custom Native Template Ads.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        /// <returns>The template identifier.</returns>
        string GetTemplateId();

        /// <summary>
        /// Any image asset that can be returned as an image must return it value as a Base64 encoded
        /// image. Otherwise, the GetText method is used. Return a byte[] array defined by a JSON encoded 
        /// CustomNativeTemplateInterstitialAsset object.
        /// </summary>
        /// <returns>The image byte array.</returns>
        /// <param name="key">Key.</param>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Get the list of asset names as specified in the Custom Native Ad Template
        /// defined in the AdMob UI.
        /// </summary>
        /// <returns>Available asset names.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// If the string value is not a valid Base64 string for an image a UTF-8 encoded string
        /// is used.
        /// </summary>
        /// <param name="key">Key.</param>
        string GetText(string key);

        /// <summary>
        /// Performs the normal link operation for this ad when a link asset is clicked.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression ping when the ad is displayed.
        /// </summary>
        void RecordImpression();
    }
}
