/*
 * Handles mud-like interactables below the character. Each Check on a non-obstacle interactable
 * counts one tap. Below tapsToUnstick taps, it interacts, plays a short stuck flip and a sound,
 * and returns true. On the last tap it ends the interaction, resets the count, plays an exit sound
 * and returns false, so the normal flip can go ahead. CheckForFirstInteraction only starts the
 * interaction and shows the tutorial tap prompt.
 */
using RensaVia.AudioManagement;
using UnityEngine;

public class CharacterTrapInteraction : CharacterBase
{
    CharacterFlipInfo FlipInfo => Character.FlipInfo;

    // Variables

    public LayerMask groundObstacleLayerMask;
    [Space]
    public int tapsToUnstick;
    /// <summary>
    /// The count is shared by every interactable and resets only when an interaction ends.
    /// </summary>
    int currentUnstickTaps;

    public float stickAnimationAngle;
    public float stickAnimationTime;
    public AnimationCurve stickAnimationFlipCurve;
    public AnimationCurve stickAnimationScaleCurve;


    // Lify cycle

    public void CheckForFirstInteraction()
    {
        IInteractable interactable = Character.CheckForInteractableBelow(groundObstacleLayerMask);

        if (interactable != null)
        {
            // Interact with the first mud when using for the first time
            interactable.InteractStart();

            // Show animation when interacting
            if (LevelTutorialManager.Instance != null)
                LevelTutorialManager.Instance.mudPhoneTapAnimator.gameObject.SetActive(true); 
        }
    }

    public bool Check()
    {
        // Check for mud obstacle below
        IInteractable interactable = Character.CheckForInteractableBelow(groundObstacleLayerMask);

        if (interactable != null)
        {
            // Interactables of obstacle type are left to other checks and do not count a tap.
            if (interactable.InteractableType == InteractableType.Obstacle)
                return false;

            // With tapsToUnstick = 3, the first two checks return true with small flips, and the
            // third ends the interaction and returns false.
            currentUnstickTaps++;

            if (currentUnstickTaps < tapsToUnstick)
            {
                // Interact with the obstacle
                interactable.Interact();

                // Start character incomplete flip
                StartFlip();

                // Play sound
                Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.MudHazard);

                return true;
            }
            else
            {
                // Hide click animation on mud
                if (LevelTutorialManager.Instance != null)
                    LevelTutorialManager.Instance.mudPhoneTapAnimator.SetTrigger("Exit");
            }


            // Finish interaction
            interactable.InteractEnd();
            currentUnstickTaps = 0;

            // Play ending sound
            Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.MudHazardExit);
        }

        return false;
    }

    void StartFlip()
    {
        // Can't flip
        Character.canFlip = false;

        // The duration follows FlipTimeMultiplier, so holding LeftShift shortens the stuck flip to
        // 0.7 of stickAnimationTime.
        Tween.Create(gameObject, "StartSmallFlip", false, 0, 1, stickAnimationTime * FlipInfo.FlipTimeMultiplier, stickAnimationFlipCurve, tween =>
        {
            // Tips the character by stickAnimationAngle, with the side set by Direction.y, while
            // the Y scale follows stickAnimationScaleCurve over the tween's progress.
            transform.RotateAround(
                FlipInfo.RotationPivot,
                FlipInfo.RotationAxis,
                tween.DeltaValue * stickAnimationAngle * FlipInfo.Direction.y
            );

            // Scale
            transform.localScale = new Vector3
            (
                transform.localScale.x, 
                stickAnimationScaleCurve.Evaluate(tween.Progress), 
                transform.localScale.z
            );

        },
        tween =>
        {
            EndFlip();
        });
    }

    /// <summary>
    /// Flipping stays disabled once the level has failed or completed.
    /// </summary>
    void EndFlip()
    {
        // Check for level fail
        if (LevelManager.Instance.LevelFail || LevelManager.Instance.LevelComplete) return;

        // Now can flip
        Character.canFlip = true;
    }
}
