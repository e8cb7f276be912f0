/*
 * Turns two parameterless methods into public UnityEvents that other components can subscribe to.
 * One method marks the end of the reward enter animation and the other the end of the exit
 * animation.
 */
using UnityEngine;
using UnityEngine.Events;

public class RewardsScreenAnimatorEvents : MonoBehaviour
{
    #region Variables
    public UnityEvent onRewardEnterAnimationEnd = new UnityEvent();
    public UnityEvent onExitAnimationEnd = new UnityEvent();
    #endregion Variables

    #region Methods

    void OnRewardEnterAnimationEnd()
    {
        onRewardEnterAnimationEnd.Invoke();
    }
    void OnExitAnimationEnd()
    {
        onExitAnimationEnd.Invoke();
    }
    #endregion Methods
}
