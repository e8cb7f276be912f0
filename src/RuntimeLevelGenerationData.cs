/*
 * A serializable grid of floors, each a list of platforms, filled by JsonUtility and by the level
 * tools. GetPlatform takes x as the platform index within a floor and y as the floor index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class RuntimeLevelGenerationData
{
    public List<RuntimeLevelGenerationFloor> floors = new List<RuntimeLevelGenerationFloor>();

    public int Count { get { return floors.Count; } }
    public RuntimeLevelGenerationPlatform GetPlatform(Vector2Int position)
    {
        // Example: position (4, 28) reads floors[28].platforms[4].
        return floors[position.y].platforms[position.x];
    }
}

[Serializable]
public class RuntimeLevelGenerationFloor
{
    public RuntimeLevelGenerationFloor() { }
    public RuntimeLevelGenerationFloor(List<RuntimeLevelGenerationPlatform> platforms) { this.platforms = platforms; }
    public List<RuntimeLevelGenerationPlatform> platforms = new List<RuntimeLevelGenerationPlatform>();

    public int Length { get { return platforms.Count; } }
}
