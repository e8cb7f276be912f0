// Stand-in for Unity Analytics' UnityEngine.Analytics.Analytics: CustomEvent records each event sent (in Events,
// cleared by StandIn.Reset) instead of sending it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0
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
            };
        }

        public static bool enabled => true;

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add((customEventName, new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}
