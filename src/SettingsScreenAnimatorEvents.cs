/*
 * Passes a close-animation callback, which an animation event can call by name, on to a UnityEvent
 * wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class SettingsScreenAnimatorEvents : MonoBehaviour
{
    public UnityEvent onCloseAnimationEnd = new UnityEvent();
    
    private void OnCloseAnimationEnd()
    {
        onCloseAnimationEnd.Invoke();
    }
}
