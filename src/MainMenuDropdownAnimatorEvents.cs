/*
 * Relays the exit animation's end, by method name, to an inspector-set UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class MainMenuDropdownAnimatorEvents : MonoBehaviour
{
    public UnityEvent onExitAnimationEnd;
    private void OnExitAnimationEnd()
    {
        onExitAnimationEnd.Invoke();
    }
}
