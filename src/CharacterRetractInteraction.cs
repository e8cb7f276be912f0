/*
 * When a trigger tagged Peaks is entered, kills the character. Only if that kill succeeds does it
 * stop the retract obstacle and play a death tween. The tween lifts the model root by
 * positionCurve and turns it about its local Z axis by rotationCurve. At the end it hides the
 * model and places a tombstone.
 */
using UnityEngine;

public class CharacterRetractInteraction : CharacterBase
{
    // Variables

    [CustomHeader("Animation", FontStyle.Normal)]
    public AnimationCurve positionCurve;
    public AnimationCurve rotationCurve;
    public AnimationCurve deathAnimationTimeCurve; // Float x
    public float deathAnimationDuration;


    // Methods

    private void OnTriggerEnter(Collider collider)
    {
        // Check for obstacle
        if (collider.CompareTag("Peaks"))
        {
            // Kill character
            if(Health.Kill(true))
            {
                // Disappear obstacle
                RetractObstacle retract = collider.GetComponentInParent<RetractObstacle>();
                // The obstacle is looked up on the parent, and a missing component only skips
                // stopping it.
                if (retract != null) retract.ForceDisappearAndStop();

                // Character animation
                PlayDeathAnimation();
            }
            
        }
    }

    public void PlayDeathAnimation()
    {
        // The tween runs from 0 to 1 over deathAnimationDuration, with its timing shaped by
        // deathAnimationTimeCurve. The first callback poses the model from the tween value, and
        // the second finishes the death.
        Tween.Create(gameObject, "CharacterDeathAnimation", false, 0, 1, deathAnimationDuration, deathAnimationTimeCurve, tween =>
        {
            // Animate position and rotation
            Character.modelRoot.position = transform.position + Vector3.up * positionCurve.Evaluate(tween.Value);

            // Animate character rotation on X-axis
            Character.modelRoot.localEulerAngles = (Mathf.Sign(Character.modelRoot.forward.magnitude) == -1 ? Vector3.back : Vector3.forward) * rotationCurve.Evaluate(tween.Value);

        },
        tween =>
        {
            // Deactivate model
            Character.model.gameObject.SetActive(false);

            // Show tombstone prefab
            LevelManager.Instance.AppearTombstone(transform.position);
        });
    }
}
