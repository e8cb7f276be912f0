/*
 * Forwards an OnExitAnimationEnd call, reached by name, to an Inspector-assignable UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoreAnimatorEvents : MonoBehaviour
{
    public UnityEvent onExitAnimationEnd;

    void OnExitAnimationEnd() { onExitAnimationEnd.Invoke(); }
}
