/*
 * Forwards an animator event to a UnityEvent that other scripts subscribe to.
 */
using UnityEngine;
using UnityEngine.Events;

public class GachaScreenAnimatorEvents : MonoBehaviour {

	public UnityEvent onExitAnimationEnd = new UnityEvent();

	private void OnExitAnimationEnd () {
		onExitAnimationEnd.Invoke();
	}
}
