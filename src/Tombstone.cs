/*
 * Damagable that, when destroyed, shows a ghost turned 180 degrees about Y instead of spawning its
 * hidden item, and can play appear and disappear animations.
 */
using UnityEngine;

public class Tombstone : Damagable
{
    [SerializeField]
    public GameObject ghost;

    public override void AutoDestroy()
    {
        ghost.transform.eulerAngles = Vector3.up * 180;
        ghost.SetActive(true);

        Destroy(gameObject);
    }

    public void Appear()
    {
        animator.Play("Appear");
        // Update(0) applies the Appear state's first pose at once, without waiting for the next
        // frame.
        animator.Update(0);
    }

    public void Disappear()
    {
        animator.Play("Disappear");
    }
}
