/*
 * Hittable obstacle with no hit count that is never destroyed. Each hit plays the collision sound,
 * a punch particle on the side facing the hit, and a bounce animation.
 */
using UnityEngine;
using RensaVia.AudioManagement;

public class SolidObstacle : MonoBehaviour, IDamagable
{
    public Vector2 hitParticlePivot;
    public Vector3 LeftParticlePivot => transform.position + new Vector3(-hitParticlePivot.x, hitParticlePivot.y, 0);
    public Vector3 RightParticlePivot => transform.position + (Vector3)hitParticlePivot;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnDrawGizmosSelected()
    {
        // The pivots are drawn only while the object is selected.
        Gizmos.DrawWireSphere(LeftParticlePivot, 0.05f);
        Gizmos.DrawWireSphere(RightParticlePivot, 0.05f);
    }

    public virtual void TakeDamage(int damageDirection)
    {
        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.GenericCollision);

        // -1 uses the right pivot unrotated; any other value uses the left pivot turned 180
        // degrees about Y.
        if (damageDirection == -1)
        {
            ParticleManager.PlayParticle("Punch", RightParticlePivot, Quaternion.Euler(Vector3.zero));
        }
        else
        {
            ParticleManager.PlayParticle("Punch", LeftParticlePivot, Quaternion.Euler(Vector3.up * 180));
        }

        animator.SetTrigger("HitBounce");
    }

    public bool LastHit()
    {
        return false;
    }
}
