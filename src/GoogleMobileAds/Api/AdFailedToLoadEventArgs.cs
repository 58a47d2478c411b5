using System;

namespace GoogleMobileAds.Api
{
    // Defines the event arguments for those events that indicate whether an
    // ad failed to load or not.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        // Gets the message associated with the event.
        public string Message { get; set; }
    }
}
