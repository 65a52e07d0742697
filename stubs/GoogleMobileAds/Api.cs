// Stand-in for the ads plug-in's request, size and event types (GoogleMobileAds.Api): the ad
// service is not rebuilt here, so these are empty types that let the vendored interfaces compile.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdSize
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
