/*
 * Native ad kinds; CustomTemplate, value zero, is the only one defined.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
