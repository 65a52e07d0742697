using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Creates ad loaders for native ads.
    internal interface IAdLoaderClient
    {
        // Native ad events.

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loaded template ads arrive through this event, and failures arrive through
        /// OnAdFailedToLoad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Load an ad request at the discretion of the publisher.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
