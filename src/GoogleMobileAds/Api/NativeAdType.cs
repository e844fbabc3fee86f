namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines an enumerator of possible native ad type values.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A custom native template ad.
        /// </summary>
        CustomTemplate
    }
}
