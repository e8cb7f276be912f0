/*
 * Queues main menu events by key and plays them one at a time in priority order, keeping the
 * screen blocked until the queue is empty. Each event's end hook waits a set delay, drops that
 * event and starts the next. Interaction is re-enabled when none are left, or straight away if
 * none were queued.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class MainMenuController : Singleton<MainMenuController>
{
    public float delayBetweenEvents;
    public GameObject interactionBlocker;

    public Dictionary<string, MainMenuEvent> events = new Dictionary<string, MainMenuEvent>();
    
    [HideInInspector] 
    public UnityEvent onInteractionEnable = new UnityEvent();

    public override void Awake()
    {
        base.Awake();
    }
    
    private void Start()
    {   
        // Events run only after the climb tutorial is finished; otherwise the blocker is not
        // lifted here.
        if (TutorialManager.Finished(TutorialKey.Climb))
            CheckMainMenuEvents();
        
        MusicManager.Instance.PlayMusic(MusicType.MainMenu);
    }
    
    private void CheckMainMenuEvents()
    {
        if (events.Count > 0)
        {
            if (events.Count > 1)
            {
                // Sorted ascending, so the lowest priority value starts first. ElementAt(0) below
                // and in OnEventEnd reads the first entry of this rebuilt dictionary.
                events = events.OrderBy(entry => entry.Value.priority)
                    .ToDictionary(t => t.Key, t => t.Value);
            }

            foreach (KeyValuePair<string, MainMenuEvent> currentEvent in events)
            {
                // Each listener captures its own key, so ending an event removes exactly that
                // entry after the delay.
                currentEvent.Value.onEventEnd.AddListener(() => { StartCoroutine(OnEventEnd(currentEvent.Key)); });
            }

            events.Values.ElementAt(0).onEventStart.Invoke();
        }
        else
        {
            EnableInteraction();
        }
    }

    public void AddEvent(string eventKey, MainMenuEvent menuEvent)
    {
        // Add throws on a duplicate key. Events added after Start has run get no end listener from
        // CheckMainMenuEvents.
        events.Add(eventKey, menuEvent);
    }
    
    public void EndEvent(string eventKey)
    {
        // Keys that are unknown or already removed are ignored.
        if (!events.ContainsKey(eventKey))
            return;
        
        events[eventKey].onEventEnd.Invoke();
    }

    private IEnumerator<object> OnEventEnd(string eventKey)
    {
        yield return new WaitForSeconds(delayBetweenEvents);
        events.Remove(eventKey);
        if (events.Count > 0)
            events.Values.ElementAt(0).onEventStart.Invoke();
        else
            EnableInteraction();
    }

    public void EnableInteraction()
    {
        interactionBlocker.SetActive(false);
        onInteractionEnable.Invoke();
    }
}
