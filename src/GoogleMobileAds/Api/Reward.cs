using System;

namespace GoogleMobileAds.Api
{
    // Defines the EventArgs for the event.
    public class Reward : EventArgs
    {
        // The type of the reward.
        public string Type { get; set; }

        // The amount of the reward.
        public double Amount { get; set; }
    }
}
