/*
 * One platform of a runtime level layout: LevelGenerator looks up its prefab by uniqueId and
 * passes serializableObject.jsonData to the ReadJson method of a field on the platform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RuntimeLevelGenerationPlatform
{
    public int uniqueId;
    public GenericLevelPlatformType genericType;
    public SerializableLevelObject serializableObject;

    public RuntimeLevelGenerationPlatform(ChunkPlatformData platformData)
    {
        uniqueId = platformData.UniqueId;
        genericType = platformData.genericType;
        serializableObject = new SerializableLevelObject();
    }
    /// <summary>
    /// Changes which platform this slot holds while keeping its serialized state.
    /// </summary>
    public void ChangeUniqueId(int newUniqueId, GenericLevelPlatformType newGenericType)
    {
        uniqueId = newUniqueId;
        genericType = newGenericType;
    }
}
