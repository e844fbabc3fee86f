using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // The client used to run operations on the native express ad objects.
    internal interface INativeExpressAdClient
    {
        // Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an ad opened an overlay that covers the screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when the overlay opened by an ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Called when an ad leaves the application (e.g., to go to the browser).
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates an instance of a NativeExpressAdView object.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                                       AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Show the NativeExpressAdView on the screen.
        void ShowNativeExpressAdView();

        // Hide the NativeExpressAdView from the screen.
        void HideNativeExpressAdView();

        // Destroy the current NativeExpressAdView.
        void DestroyNativeExpressAdView();
    }
}
