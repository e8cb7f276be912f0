/*
 * Base for hittable objects that count down a hit budget, swap damage textures, and play a punch
 * particle and a sound on each hit. Awake caches the child mesh material and the Animator, and
 * Start fills leftHits from maxHits. TakeDamage drives UpdateLeftHits, UpdateTexture and
 * DoVisualEfects in that order. When the budget runs out, AutoDestroy spawns the optional hidden
 * item above the parent before removing the object.
 */
using RensaVia.AudioManagement;
using UnityEngine;

public abstract class Damagable : MonoBehaviour, IDamagable
{
    public Vector2 hitParticlePivot;
    /// <summary>
    /// Mirrors the pivot's x across the object's position, so a pivot of (0.3, 0.2) gives an offset
    /// of (-0.3, 0.2).
    /// </summary>
    public Vector3 LeftParticlePivot => transform.position + new Vector3(-hitParticlePivot.x, hitParticlePivot.y, 0);
    public Vector3 RightParticlePivot => transform.position + (Vector3)hitParticlePivot;

    public GameObject hiddenItem;
    public float hiddenItemPosition;
    public int maxHits;
    protected int leftHits;
    public Texture2D[] damageTextures;

    protected Material rendererMaterial;
    protected Animator animator;

    public virtual void Awake()
    {
        rendererMaterial = GetComponentInChildren<MeshRenderer>().material;
        animator = GetComponent<Animator>();
    }

    public virtual void Start()
    {
        leftHits = maxHits;
    }

    private void OnDrawGizmos()
    {
        if (hiddenItem != null)
        {
            ExtendedGizmos.DrawTextPoint(transform.position, hiddenItem.name.ToTitleCase());
        }

        Gizmos.DrawWireSphere(LeftParticlePivot, 0.05f);
        Gizmos.DrawWireSphere(RightParticlePivot, 0.05f);
    }

    public void UpdateLeftHits()
    {
        animator.SetTrigger("HitBounce");

        leftHits--;
        // Destruction fires only when the count reaches exactly zero, so with maxHits of zero or
        // less the count goes negative and a hit never destroys the object.
        if (leftHits == 0)
        {
            AutoDestroy();
        }
    }

    public void UpdateTexture(int newTextureIndex)
    {
        // Indices past the end of damageTextures are ignored, so an empty array leaves the
        // material unchanged.
        if ((damageTextures.Length - 1) < newTextureIndex)
        {
            return;
        }

        rendererMaterial.SetTexture("_MainTex", damageTextures[newTextureIndex]);
    }

    public virtual void AutoDestroy()
    {
        InstantiateHiddenItem();

        Destroy(gameObject);
    }

    public virtual void InstantiateHiddenItem()
    {
        if (hiddenItem != null)
        {
            // Spawns relative to the parent's position, not this object's, raised by
            // hiddenItemPosition, so the object needs a parent.
            Instantiate(hiddenItem, transform.parent.position + Vector3.up * hiddenItemPosition, transform.rotation);
        }
    }

    public virtual void DoVisualEfects(int damageDirection)
    {
        // Direction -1 plays at the right pivot unrotated; any other value plays at the left pivot
        // turned 180 degrees about Y.
        if (damageDirection == -1)
        {
            ParticleManager.PlayParticle("Punch", RightParticlePivot, Quaternion.Euler(Vector3.zero));
        }
        else
        {
            ParticleManager.PlayParticle("Punch", LeftParticlePivot, Quaternion.Euler(Vector3.up * 180));
        }
    }

    public virtual void TakeDamage(int damageDirection)
    {
        UpdateLeftHits();

        // With maxHits 3, the first hit leaves 2 and shows texture 1, and the second leaves 1 and
        // shows texture 0. The final hit skips the texture because AutoDestroy has already run.
        if (leftHits > 0)
        {
            UpdateTexture(leftHits - 1);
        }

        DoVisualEfects(damageDirection);

        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.GenericCollision);
    }

    public bool LastHit()
    {
        return false;
    }
}
