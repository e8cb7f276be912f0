/*
 * Scene components for built chunks: ChunkFloor labels its row in gizmos, and ChunkBasePlatform
 * resets its regenerable child objects and retextures its mesh.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class ChunkFloor : MonoBehaviour
{
    public int localIndex;
    public int globalIndex;

    [HideInInspector]
    public List<ChunkBasePlatform> platforms = new List<ChunkBasePlatform>();
    private void OnDrawGizmos()
    {
        // The label sits a quarter unit up and to the left by half the platform count plus four
        // units.
        ExtendedGizmos.DrawTextPoint(transform.position + Vector3.up * 0.25f - Vector3.right * (platforms.Count / 2f + 4f), globalIndex.ToString());
    }
}

public class Chunk : MonoBehaviour
{
}

public class ChunkBasePlatform : MonoBehaviour
{
    public Vector2Int position;
    [HideInInspector]
    public bool regenerable;

    private IRegenerableObject[] regenerableObjects;

    /// <summary>
    /// Must run before ResetToOriginalState; until then the reset does nothing.
    /// </summary>
    public void Initialize()
    {
        regenerableObjects = ExtensionMethods.GetComponentsInCore<IRegenerableObject>(transform);
    }

    public void ResetToOriginalState()
    {
        if (regenerableObjects != null)
        {
            for (int i = 0; i < regenerableObjects.Length; i++)
            {
                regenerableObjects[i].Regenerate();
            }
        }
    }

    public void SetPlatformTexture(Texture texture)
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

        // Renderer.material gives this renderer its own material instance, so the new texture
        // stays on this platform.
        Material platformMaterial = meshRenderer.material;

        platformMaterial.SetTexture("_MainTex", texture);
    }
}
