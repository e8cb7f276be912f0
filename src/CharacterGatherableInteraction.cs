using UnityEngine;

public class CharacterGatherableInteraction : CharacterBase
{
    // Lify cycle

    void OnTriggerEnter(Collider other)
    {
        // Searched in parents so a trigger collider on a child object still finds the pickup.
        IGatherable gatherable = other.GetComponentInParent<IGatherable>();

        // Safe check
        if (gatherable == null)
            return;

        // Pickup the gatherable
        gatherable.Pickup();
    }
}
