/*
 * Scene floor holding its generated platforms and tagging its position with its index in gizmos.
 * ResetToOriginalState passes the reset on to every platform in the floor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a floor of the level that contain platforms.
/// </summary>
public class LevelFloor : MonoBehaviour
{
    public int index;
    [HideInInspector]
    public List<ChunkBasePlatform> platforms = new List<ChunkBasePlatform>();

    /// <summary>
    /// Number of platforms on the floor.
    /// </summary>
    public int Lenght => platforms.Count;

    private void OnDrawGizmos()
    {
        ExtendedGizmos.DrawTextPoint(transform.position + Vector3.up * 0.25f, index.ToString());
    }

    public void ResetToOriginalState()
    {
        // Order follows the list; an empty floor does nothing.
        foreach (ChunkBasePlatform platform in platforms)
        {
            platform.ResetToOriginalState();
        }
    }
}
