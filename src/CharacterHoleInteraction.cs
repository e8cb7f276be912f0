/*
 * Looks for a Hole below the character. When it finds one, it kills the character and asks the
 * hole to close its cover. Once the cover is closed, and only if the kill succeeded, the model
 * root moves and scales along the curves. The model is then hidden and the cover reopens to place
 * a tombstone. The hole found by Check is kept in a field so the end of the fall animation can
 * reach it.
 */
using UnityEngine;

public class CharacterHoleInteraction : CharacterBase
{
    // Variables

    public LayerMask groundObstacleLayerMask;

    [CustomHeader("Animation", FontStyle.Normal)]
    public CustomAnimationCurve positionCurve;
    public CustomAnimationCurve scaleCurve;
    public AnimationCurve fallAnimationTimeCurve; // Float x
    public float fallAnimationDuration;

    Hole hole;

    // Methods

    public bool Check()
    {
        // Check for hole below
        hole = Character.CheckForObjectTypeBelow<Hole>(groundObstacleLayerMask);

        if (hole != null)
        {
            // Kill returns false when the level has already failed; the cover still closes, but no
            // fall plays.
            bool killed = Health.Kill(true);

            // Play close hole animation and play fall animation
            hole.DownCover(() => { if (killed) PlayFallAnimation(); });
            
            return killed;
        }

        return false;
    }

    void PlayFallAnimation()
    {
        Tween.Create(gameObject, "CharacterDeathAnimation", false, 0, 1, fallAnimationDuration, fallAnimationTimeCurve, tween =>
        {
            // Animate position and scale
            Character.modelRoot.position = transform.position + positionCurve.Evaluate(tween.Value);
            // The scale curve returns a full vector, so it replaces all three scale axes.
            Character.modelRoot.localScale = scaleCurve.Evaluate(tween.Value);

        },
        tween =>
        {
            // Deactivate model
            Character.model.gameObject.SetActive(false);

            // Show tombstone prefab
            hole.UpCover(() => { LevelManager.Instance.AppearTombstone(transform.position); });
        });
    }
}
