using UnityEngine;

/// <summary>
/// Shows the dizzy animation and fades it out instead of turning it off at once.
/// </summary>
public class DizzyEffect : Singleton<DizzyEffect> {

	public GameObject content;
	private Animator animator;

	private TweenElement disableTween = null;

	public override void Awake () {
		base.Awake();
		animator = content.GetComponent<Animator>();
	}

	public void Enable () {
		// Stops any fade that is still running, so it cannot hide content that was just shown
		// again, and brings the faded layer back to full weight.
		if (disableTween != null) {
			disableTween.Stop(TweenStopAction.Nothing);
			animator.SetLayerWeight(2, 1);
		}
		if (!content.activeSelf) {
			content.SetActive(true);
		}
	}

	public void Disable () {
		// Fades animator layer 2 weight from 1 to 0 over 0.6 seconds, then turns the content off.
		disableTween = Tween.Create(
			gameObject,
			"Disable",
			false,
			1,
			0,
			0.6f,
			(startTween) => {
				animator.SetLayerWeight(2, startTween.Value);
			},
			(endTween) => {
				content.SetActive(false);
			}
		);
	}
}
