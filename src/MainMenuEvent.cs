/*
 * Holds a menu event's priority, a start callback set at construction, and an end event listeners
 * can subscribe to.
 */
using System;
using UnityEngine.Events;

public class MainMenuEvent
{
    public int priority;

    public Action onEventStart;
    public UnityEvent onEventEnd = new UnityEvent();

    public MainMenuEvent(int priority, Action onEventStart)
    {
        this.priority = priority;
        this.onEventStart = onEventStart;
    }
}
