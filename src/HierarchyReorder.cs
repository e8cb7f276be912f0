using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves each child of b onto the position of the same-index child of a, leaving b's grandchildren
/// where they are in the world.
/// </summary>
public class HierarchyReorder : MonoBehaviour
{
    public Transform a, b;

    [ContextMenu("Reorder")]
    public void Reorder()
    {
        List<Transform> transforms = new List<Transform>();
        List<Transform> transforms2 = new List<Transform>();

        // Loop bound is a's child count, so b needs at least as many children or GetChild throws.
        for (int i = 0; i < a.childCount; i++)
        {
            transforms.Add(a.GetChild(i));
            transforms2.Add(b.GetChild(i));
        }

        for (int i = 0; i < transforms2.Count; i++)
        {
            Transform transform2 = transforms2[i];
            List<Transform> transforms3 = new List<Transform>();

            for (int j = 0; j < transform2.childCount; j++) { transforms3.Add(transform2.GetChild(j)); }

            // Detaching first keeps the grandchildren at their world positions while their parent
            // moves.
            foreach (Transform t in transforms3) { t.SetParent(null); }

            transform2.position = transforms[i].position;

            foreach (Transform t in transforms3) { t.SetParent(transform2); }
        }
 
    }

}
