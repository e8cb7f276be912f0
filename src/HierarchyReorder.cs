/*
 * For each child index of a, moves b's child at that index to the world position of a's child, run
 * from the component's context menu. Each target child's own children are detached before the move
 * and reattached after, so they keep their world positions instead of moving with the parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class HierarchyReorder : MonoBehaviour
{
    public Transform a, b;

    [ContextMenu("Reorder")]
    public void Reorder()
    {
        List<Transform> sourceChildren = new List<Transform>();
        List<Transform> targetChildren = new List<Transform>();

        for (int i = 0; i < a.childCount; i++)
        {
            sourceChildren.Add(a.GetChild(i));
            // Indexes b with a's child count, so b needs at least as many children as a; any extra
            // children of b are left untouched.
            targetChildren.Add(b.GetChild(i));
        }

        for (int i = 0; i < targetChildren.Count; i++)
        {
            Transform targetChild = targetChildren[i];
            List<Transform> grandchildren = new List<Transform>();

            // Children are collected first because detaching changes childCount and the child
            // indices.
            for (int j = 0; j < targetChild.childCount; j++) { grandchildren.Add(targetChild.GetChild(j)); }

            foreach (Transform t in grandchildren) { t.SetParent(null); }

            targetChild.position = sourceChildren[i].position;

            foreach (Transform t in grandchildren) { t.SetParent(targetChild); }
        }
 
    }

}
