/*
 * Serializable runtime chunk layout: a list of floors, each a row of platforms identified by
 * unique id and generic type, with per-platform serialized state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class RuntimeChunkData
{
    public List<RuntimeChunkFloor> floors = new List<RuntimeChunkFloor>();

    public RuntimeChunkPlatform GetPlatform(Vector2Int position)
    {
        // y selects the floor and x the platform in its row; out-of-range values throw.
        return floors[position.y].platforms[position.x];
    }
}

[Serializable]
public class RuntimeChunkFloor
{
    public List<RuntimeChunkPlatform> platforms = new List<RuntimeChunkPlatform>();

    public RuntimeChunkFloor() { }

    public RuntimeChunkFloor(List<RuntimeChunkPlatform> platforms)
    {
        // Keeps the given list itself, so later changes to that list show in this floor.
        this.platforms = platforms;
    }
    public int Length
    {
        get { return platforms.Count; }
    }
}

[Serializable]
public class RuntimeChunkPlatform
{
    public int uniqueId;
    public GenericLevelPlatformType genericType;
    public SerializableLevelObject serializableObject;

    public RuntimeChunkPlatform(ChunkPlatformData platformData)
    {
        uniqueId = platformData.UniqueId;
        genericType = platformData.genericType;
        // Starts with a new serializable object and copies no state from platformData.
        serializableObject = new SerializableLevelObject();
    }
    public void ChangeUniqueId(int newUniqueId, GenericLevelPlatformType newGenericType)
    {
        uniqueId = newUniqueId;
        genericType = newGenericType;
    }
}
