/*
 * Sends each analytics funnel event at most once per install by storing a prefixed flag in player
 * prefs before forwarding it. Level events are deduplicated under their raw name. While fewer than
 * ten have been counted, each new level event also sends a numbered funnel event.
 */
using UnityEngine;

public static class FunnelManager
{
    public const string KeyPrefix = "June 12 ";
    
    private static string LastLevelIdEventSendKey => "LastLevelIdFunnelEventSend";

    private static int LastLevelIdEventSend
    {
        get => PlayerPrefs.GetInt(LastLevelIdEventSendKey);
        set => PlayerPrefs.SetInt(LastLevelIdEventSendKey, value);
    }
    
    public static bool TrySendEvent(string eventName)
    {
        // The prefix is added before the lookup, so the stored flag and the sent name both carry
        // it. A flag stored under the raw name by TrySendLevelEvent does not block this send.
        eventName = KeyPrefix + eventName;
        
        if (EventSend(eventName))
            return false;

        ExtendedPlayerPrefs.SetBool(eventName, true);
        AnalyticsHelper.CustomEvent(eventName);
        
        return true;
    }

    public static void TrySendLevelEvent(string eventName)
    {
        if (EventSend(eventName))
            return;

        ExtendedPlayerPrefs.SetBool(eventName, true);
        
        // The counter starts at 0 because GetInt defaults to it. The tenth new level event sends
        // "Level 10 BFD", and any later new ones only set their flag.
        if (LastLevelIdEventSend >= 10)
            return;
        
        // The running count picks the number, not the level named by eventName, so the third
        // distinct level event sends "Level 3 BFD" whatever it is called.
        LastLevelIdEventSend++;
        TrySendEvent($"Level {LastLevelIdEventSend} BFD");
    }

    private static bool EventSend(string eventName) => ExtendedPlayerPrefs.GetBool(eventName);
}
