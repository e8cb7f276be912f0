/*
 * Scene components that hold a floor's platform placeholders, and for each placeholder its
 * platform data and the generated platform object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerationFloorPlaceholder : MonoBehaviour
{
    [HideInInspector]
    public List<LevelGenerationPlatformPlaceholder> platforms = new List<LevelGenerationPlatformPlaceholder>();

}

public class LevelGenerationPlatformPlaceholder : MonoBehaviour
{
    public ChunkPlatformData platformData;
    public GameObject generatedPlatform;
}
