using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // The client used to run operations on the custom native template ad loader objects.
    internal interface IAdLoaderClient
    {
        // Called when an ad request loaded an ad.
        event EventHandler<CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Loads an ad.
        void LoadAd(AdRequest request);
    }
}
