namespace GoogleMobileAds.Api
{
    /// <summary>
    /// NativeAdType describes the types of Native Ads that are available.
    /// </summary>
    public enum NativeAdType {

        /// <summary>
        /// CustomTemplate ads are custom formatted where ad component assets are
        /// defined by the ad publisher and client render them in a templated layout.
        /// </summary>
        CustomTemplate,   
    }
}
