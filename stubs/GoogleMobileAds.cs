// Stand-in for the Google Mobile Ads types that the SDK interfaces in src/GoogleMobileAds name.
// Nothing calls those interfaces, so these are types only.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest { }

    public class AdSize { }

    public enum AdPosition { }

    public class CustomNativeEventArgs : EventArgs { }
}
