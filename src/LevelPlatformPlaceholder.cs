using UnityEngine;

/// <summary>
/// Empty GameObject in inspector to represent the level platforms in the editor.
/// </summary>
public class LevelPlatformPlaceholder : MonoBehaviour
{
    /// <summary>
    /// Editor marker that pairs a platform asset with the object generated for it.
    /// </summary>
    public ChunkPlatformData platformData;
    public GameObject generatedPlatform;
}
