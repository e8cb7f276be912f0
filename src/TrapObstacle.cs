/*
 * Mud interactable driven in three steps. Start triggers its animation and enables the mud effect,
 * interact plays the mud particle and hides the effect's particle, and end turns off the collider.
 */
using RensaVia.AudioManagement;
using UnityEngine;

public class TrapObstacle : MonoBehaviour, IInteractable
{
    private BoxCollider collider;
    private Animator animator;

    private void Awake()
    {
        collider = GetComponent<BoxCollider>();
        animator = GetComponent<Animator>();
    }

    public InteractableType InteractableType => InteractableType.Mud;

    public void InteractStart()
    {
        animator.SetTrigger("InteractStart");
        MudEffect.Instance.Enable();
    }

    public void Interact()
    {
        // The particle spawns a quarter unit above the object, rotated -90 degrees about X.
        ParticleManager.PlayParticle("Mud", transform.position + Vector3.up * 0.25f, Quaternion.Euler(-90, 0, 0));
        animator.SetTrigger("Interact");

        MudEffect.Instance.HideParticle();
    }

    public void InteractEnd()
    {
        animator.SetTrigger("InteractEnd");
        // With the collider off, the trap stops colliding after its interaction ends.
        collider.enabled = false;
    }
}
