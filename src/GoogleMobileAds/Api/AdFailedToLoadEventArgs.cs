namespace GoogleMobileAds.Api
{
    using System;

    public class AdFailedToLoadEventArgs : EventArgs
    {
        // Constructor.
        public AdFailedToLoadEventArgs()
        {
        }

        // Ad Failed to load error message.
        public string Message { get; set; }
    }
}
