// Stand-in for the maker's SDK ad service, Hyper.Ads: no ad is available and no video rewards, unless a test's own
// SetAvailable(true) makes one available.
using System;
using UnityEngine;

namespace Hyper
{
    public static class Ads
    {
        private static bool available;

        static Ads()
        {
            StandIn.OnReset += () => available = false;
        }

        // Stand-in-only: makes a rewarded video available (or not) from now on.
        public static void SetAvailable(bool isAvailable)
        {
            available = isAvailable;
        }

        public static bool IsAdAvaible()
        {
            return available;
        }

        // An available video plays through at once and rewards; otherwise nothing happens.
        public static void ShowVideoAd(Action onReward)
        {
            if (available && onReward != null)
            {
                onReward();
            }
        }
    }
}
