using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Empty GameObject in inspector to represent the level floors in the editor.
/// </summary>
public class LevelFloorPlaceholder : MonoBehaviour
{
    public RuntimeLevelFloorType type;
    [HideInInspector]
    public List<LevelPlatformPlaceholder> platforms = new List<LevelPlatformPlaceholder>();

    /// <summary>
    /// Floors of type None get no label.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (type == RuntimeLevelFloorType.None)
        {
            return;
        }

        ExtendedGizmos.DrawTextPoint(transform.position, $"{type} Floor");
    }
}
