/*
 * Casts a short ray along the current flip direction and, when it hits something on the solid
 * obstacle layers, plays a half flip that tips the character and brings it back instead of
 * completing the move. Check starts the sequence. StartFlip blocks flipping, tips the character
 * over the first half of the current flip time, applies damage at the peak, then tips it back over
 * the second half. EndFlip allows flipping again unless the level has ended.
 */
using UnityEngine;

public class CharacterDamagableInteraction : CharacterBase 
{
    CharacterFlipInfo FlipInfo => Character.FlipInfo;



    // Variables

    public LayerMask solidObstacleLayerMask;

    public CameraShakeSettings collisionShake;


    // Methods

    public bool Check()
    {
        // Ray
        Ray ray = new Ray(transform.position + Vector3.up * 0.375f * FlipInfo.Direction.y, FlipInfo.Forward);

        // Check for collision
        if (Physics.Raycast(ray, out RaycastHit hit, 1f, solidObstacleLayerMask))
        {
            // Get the damagable reference
            IDamagable damagable = hit.collider.GetComponent<IDamagable>();
            
            // Start character incomplete flip
            StartFlip(damagable);

            // Any hit on the mask returns true and plays the half flip, even when the collider has
            // no IDamagable.
            return true;
        }

        return false;
    }

    void StartFlip(IDamagable damagable)
    {
        // Can't flip
        Character.canFlip = false;

        // Start Incomplete Flip animation
        Tween.Create(gameObject, "StartIncompleteFlip", false, 0, 1, FlipInfo.CurrentFlipTime / 2, startTween =>
        {
            // The tween's change each step is scaled by 45 degrees, and the sign of Direction.y
            // picks which way the character tips.
            transform.RotateAround(
                FlipInfo.RotationPivot,
                FlipInfo.RotationAxis,
                startTween.DeltaValue * 45 * FlipInfo.Direction.y
            );
        },
        startTween =>
        {
            // Do damage
            DoDamage(damagable);

            // End Incomplete Flip animation
            Tween.Create(gameObject, "EndIncompleteFlip", false, 0, 1, FlipInfo.CurrentFlipTime / 2, endTween =>
            {
                // Applies the same rotation negated, so the character returns to the angle it had
                // before the first half.
                transform.RotateAround(
                    FlipInfo.RotationPivot,
                    FlipInfo.RotationAxis,
                    -endTween.DeltaValue * 45 * FlipInfo.Direction.y
                );

            },
            endTween =>
            {
                // Make the character flip again
                EndFlip();
            });
        });
    }

    void EndFlip()
    {
        // Check for level fail
        if (LevelManager.Instance.LevelFail || LevelManager.Instance.LevelComplete) return;

        // Now can flip
        Character.canFlip = true;
    }

    void DoDamage(IDamagable damagable)
    {
        // A null damagable also skips the camera shake.
        if (damagable == null) return;

        // Passes the negated horizontal direction, so Direction.x = 1 sends -1.
        damagable.TakeDamage(-FlipInfo.Direction.x);

        // Shake camera
        CameraController.Instance.Shake(collisionShake);
    }
}
