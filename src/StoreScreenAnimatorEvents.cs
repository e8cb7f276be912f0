/*
 * Forwards an OnScreenExit call, reached by name, to the onScreenExit UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class StoreScreenAnimatorEvents : MonoBehaviour
{
    public UnityEvent onScreenExit = new UnityEvent();

    void OnScreenExit() { onScreenExit.Invoke(); }
}
