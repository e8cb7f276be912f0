using UnityEngine;

[ExecuteInEditMode]
public class CharacterHealth : CharacterBase
{
    // Variables

    public CameraShakeSettings deathShake;


    // Methods

    public bool Kill(bool checkInvencible = true)
    {
        // Check for level fail
        if (LevelManager.Instance.LevelFail) return false;

        // Play death sound
        Audio.PlayDeathSound();

        // Shake camera
        CameraController.Instance.Shake(deathShake);

        // Finally end level
        LevelManager.Instance.FailLevel();

        return true;
    }

    /// <summary>
    /// Restores the upright pose while keeping the facing (y rotation) and snaps the model to its
    /// resting height with progress 1.
    /// </summary>
    public void Revive()
    {
        // Reset the model local angle
        Character.modelRoot.localEulerAngles = Vector3.zero;

        // Reset the character transform rotation while maintaining the y-axis rotation
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);

        // Lerp the model to the default position
        Character.model.LerpToPoint(false, 1);

        // Character animation
        Character.Animator.Play("Revive");

        // Spawn puff particle
        ParticleManager.PlayParticle("CharacterRevivePuff", transform.position, Quaternion.identity);
    }
}
