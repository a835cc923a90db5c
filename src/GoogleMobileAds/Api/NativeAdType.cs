namespace GoogleMobileAds.Api
{
    // Indicated the Native ad template type.
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template native ads
        /// </summary>
        CustomTemplate
    }
}
