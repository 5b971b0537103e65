/*
 * Google Mobile Ads API enums for a gender value and a native ad type.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }


    public enum NativeAdType
    {
        CustomTemplate
    };
}
