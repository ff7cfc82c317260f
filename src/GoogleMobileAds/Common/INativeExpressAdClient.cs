/*
 * Follows the same contract as the banner client, but for native express ad views. A view is
 * created from a unit ID, size and position, then loaded, shown, hidden or destroyed, and five
 * events report its lifecycle.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface INativeExpressAdClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        // This ID should be accessible after creating the native client in the constructor.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        void LoadAd(AdRequest request);

        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        void DestroyNativeExpressAdView();
    }
}
