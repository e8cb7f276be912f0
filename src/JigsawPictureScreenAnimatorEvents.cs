/*
 * Forwards its private enter-end and exit-end methods to public UnityEvents so other components
 * can subscribe to them.
 */
using UnityEngine;
using UnityEngine.Events;

public class JigsawPictureScreenAnimatorEvents : MonoBehaviour
{
    public UnityEvent onEnterAnimationEnd = new UnityEvent();
    public UnityEvent onExitAnimationEnd = new UnityEvent();

    private void OnEnterAnimationEnd()
    {
        onEnterAnimationEnd.Invoke();
    }

    private void OnExitAnimationEnd()
    {
        onExitAnimationEnd.Invoke();
    }
}
