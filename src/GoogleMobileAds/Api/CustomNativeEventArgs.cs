using System;

namespace GoogleMobileAds.Api
{
    // Defines the event arguments for those events that indicate that a
    // custom native template ad has been received.
    public class CustomNativeEventArgs : EventArgs
    {
        // The CustomNativeTemplateAd received.
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
