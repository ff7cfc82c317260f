// Stand-in for the Google Mobile Ads plugin's API types that the interfaces in
// src/GoogleMobileAds/Common name. Nothing implements those interfaces here. Not the real plugin.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public enum AdPosition { Top, Bottom }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
