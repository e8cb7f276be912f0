/*
 * Forwards animation-end calls, which Unity can reach by method name even when private, to
 * UnityEvents wired in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharactersCollectionScreenAnimatorEvents : MonoBehaviour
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
