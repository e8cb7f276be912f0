/*
 * Sends a named custom analytics event, only when analytics is enabled, and logs the name with its
 * result.
 */
using UnityEngine.Analytics;
using UnityEngine;
using UnityEngine.Events;

public static class AnalyticsHelper
{
    public static void CustomEvent(string customEventName)
    {
        if(!Analytics.enabled)
            return;

        AnalyticsResult result = Analytics.CustomEvent(customEventName);
        
        Debug.Log($"{customEventName} - {result}");
    }
}
