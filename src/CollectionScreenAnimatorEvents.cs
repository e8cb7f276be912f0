/*
 * Forwards an animation event that calls OnExitAnimationEnd by name to this UnityEvent's
 * listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollectionScreenAnimatorEvents : MonoBehaviour
{
    public UnityEvent onExitAnimationEnd = new UnityEvent();
    void OnExitAnimationEnd()
    {
        onExitAnimationEnd.Invoke();
    }
}
