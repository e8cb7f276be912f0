/*
 * Logical grid of a level for runtime generation: floors of platforms, each platform with a unique
 * id, generic type and serializable object. Positions are Vector2Int with x as the platform index
 * within a floor and y as the floor index. The count and search helpers scan every floor in order.
 * Also holds the base class for platform data saved as JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runtime representation of the level platform in logical way.
/// </summary>
/// <remarks>
/// This information helps the level generation in runtime.
/// </remarks>
[Serializable]
public class RuntimeLevelData
{
    public int spawnFloorIndex;
    public int endFloorIndex;
    public List<RuntimeLevelFloor> floors = new List<RuntimeLevelFloor>();

    /// <summary>
    /// A level counts as initialized once it has at least one floor.
    /// </summary>
    public bool Initialized => floors.Count > 0;

    public RuntimeLevelPlatform GetPlatform(Vector2Int position)
    {
        // x picks the platform and y the floor. For example, (2, 1) is the third platform on the
        // second floor.
        return floors[position.y].platforms[position.x];
    }

    public int GetGenericPlatformTypeCount(GenericLevelPlatformType platformType)
    {
        int count = 0;

        // Visits every platform of every floor once; an empty level gives 0.
        for (int floorIndex = 0; floorIndex < floors.Count; floorIndex++)
        {
            RuntimeLevelFloor floor = floors[floorIndex];
            for (int platformIndex = 0; platformIndex < floor.Lenght; platformIndex++)
            {
                RuntimeLevelPlatform platform = floor.platforms[platformIndex];
                if (platform.genericType == platformType)
                {
                    count++;
                }
            }
        }

        return count;
    }

    public List<Vector2Int> GetPositionsOfGenericPlatformType(GenericLevelPlatformType platformType)
    {
        List<Vector2Int> positions = new List<Vector2Int>();

        for (int floorIndex = 0; floorIndex < floors.Count; floorIndex++)
        {
            RuntimeLevelFloor floor = floors[floorIndex];
            for (int platformIndex = 0; platformIndex < floor.Lenght; platformIndex++)
            {
                RuntimeLevelPlatform platform = floor.platforms[platformIndex];
                if (platform.genericType == platformType)
                {
                    // Positions come out floor by floor, and left to right within a floor.
                    positions.Add(new Vector2Int(platformIndex, floorIndex));
                }
            }
        }

        return positions;
    }
}

/// <summary>
/// Runtime representation of the level floor in logical way.
/// </summary>
/// <remarks>
/// This information helps the level generation in runtime.
/// </remarks>
[Serializable]
public class RuntimeLevelFloor
{
    public RuntimeLevelFloorType type;
    public List<RuntimeLevelPlatform> platforms = new List<RuntimeLevelPlatform>();

    public RuntimeLevelFloor(RuntimeLevelFloorType type)
    {
        this.type = type;
    }

    public RuntimeLevelFloor(RuntimeLevelFloorType type, List<RuntimeLevelPlatform> platforms)
    {
        this.type = type;
        // Keeps the passed list itself, so later changes to that list show up in this floor.
        this.platforms = platforms;
    }

    public int Lenght => platforms.Count;
}

/// <summary>
/// Runtime representation of the level platform in logical way.
/// </summary>
/// <remarks>
/// This information helps the level generation in runtime.
/// </remarks>
[Serializable]
public class RuntimeLevelPlatform
{
    public int uniqueId;
    public GenericLevelPlatformType genericType;
    public SerializableLevelObject serializableObject;

    public RuntimeLevelPlatform(ChunkPlatformData platformData)
    {
        // Copies the id and type from the asset and starts with an empty serializable object.
        uniqueId = platformData.UniqueId;
        genericType = platformData.genericType;
        serializableObject = new SerializableLevelObject();
    }

    /// <summary>
    /// The id and generic type change together, so GetGenericPlatformTypeCount and
    /// GetPositionsOfGenericPlatformType reflect the new type.
    /// </summary>
    public void ChangeUniqueId(int newUniqueId, GenericLevelPlatformType newGenericType)
    {
        uniqueId = newUniqueId;
        genericType = newGenericType;
    }
}

[Serializable]
public class SerializableLevelObject
{
    [HideInInspector]
    public string jsonData;

    /// <summary>
    /// The base version writes nothing, and ReadJson ignores its input; subclasses override both.
    /// </summary>
    public virtual string WriteJson()
    {
        return string.Empty;
    }

    public virtual void ReadJson(string jsonData)
    {

    }
}

[Serializable]
public class SerializableLevelObjectInformation
{
    public string propertyName;
    public MonoBehaviour monoBehaviour;
}
