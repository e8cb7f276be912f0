/*
 * Object that, when smashed, turns off its collider, plays the squash animation and is destroyed
 * by OnSmashAnimationEnd.
 */
using UnityEngine;

public class Mushroom : MonoBehaviour
{
    private Animator animator;
    private CapsuleCollider collider;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        collider = GetComponent<CapsuleCollider>();
    }

    public void OnSmashAnimationEnd()
    {
        Destroy(gameObject);
    }

    public void Smash()
    {
        // The collider goes off first, so nothing collides with it during the squash animation.
        collider.enabled = false;
        animator.SetTrigger("Squash");
    }
}
