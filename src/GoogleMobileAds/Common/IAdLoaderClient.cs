using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface for interacting with platform-specific AdLoader implementations.
    public interface IAdLoaderClient
    {
        // Raised when the ad fails to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when a CustomNativeTemplateAd has been loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Starts an AdLoader.
        void LoadAd(AdRequest request);
    }
}
