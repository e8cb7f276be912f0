// Stand-in for Unity Analytics' UnityEngine.Analytics.Analytics: CustomEvent records each event sent (in Events,
// cleared by StandIn.Reset) instead of sending it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        AnalyticsDisabled = 2,
        TooManyItems = 3,
        SizeLimitReached = 4,
        TooManyRequests = 5,
        InvalidData = 6,
        UnsupportedPlatform = 7
    }

    public static class Analytics
    {
        // Stand-in-only: every event sent, in order, with its parameters (empty when none).
        public static readonly List<(string name, IDictionary<string, object> data)> Events =
            new List<(string name, IDictionary<string, object> data)>();

        static Analytics()
        {
            StandIn.OnReset += () =>
            {
                Events.Clear();
                enabled = true;
            };
        }

        public static bool enabled { get; set; } = true;

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            if (!enabled)
            {
                return AnalyticsResult.AnalyticsDisabled;
            }
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            Events.Add((customEventName, new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}
