/*
 * Collectible whose default pickup just destroys its game object; subclasses extend Pickup.
 */
using UnityEngine;

public class Gatherable : MonoBehaviour, IGatherable
{
    public virtual void Pickup()
    {
        Destroy(gameObject);
    }
}
