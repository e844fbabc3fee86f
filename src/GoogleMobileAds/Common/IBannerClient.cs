using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // The client used to run operations on the banner objects.
    internal interface IBannerClient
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

        // Creates an instance of a BannerView object.
        void CreateBannerView(string adUnitId, AdSize adSize,
                              AdPosition position);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Show the BannerView on the screen.
        void ShowBannerView();

        // Hide the BannerView from the screen.
        void HideBannerView();

        // Destroy the current BannerView.
        void DestroyBannerView();
    }
}
