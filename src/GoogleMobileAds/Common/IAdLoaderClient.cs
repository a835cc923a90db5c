using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // IAdLoaderClient defines an interface to load ads from an ad loader.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Called when a Native Ad fails to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised once a custom-template ad, the only NativeAdType value, has loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad.
        void LoadAd(AdRequest request);
    }
}
