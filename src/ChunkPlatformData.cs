/*
 * Holds the setup for one level platform as an editor-created asset: its prefab, generic type,
 * optional serializable object and rotation rules. Create builds a named instance with its two
 * ids. GetRotation turns the rotation flags into a Y-axis Euler angle each time a platform is
 * placed. IsTypeReward groups the reward box types.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scriptable object that contain the data of a unique platform.
/// </summary>
/// <remarks>
/// This information has to be enough to instantiate the platform in runtime.
/// </remarks>
[CreateAssetMenu(fileName = "MountainPlatformData", menuName = "Mountain/Level Platform Data", order = 1101)]
public class ChunkPlatformData : ScriptableObject
{
    #region Fields
    /// <summary>
    /// Display name; Create sets it to "Unnamed" and builds the asset name from it.
    /// </summary>
    public string platformName;
    public GenericLevelPlatformType genericType;
    public GameObject platformPrefab;
    public bool regenerable;
    public bool spawnableFromEditor;
    public bool hasSerializableObject;
    public SerializableLevelObjectInformation serializableObject;
    public bool randomPlatformTexture;
    public bool randomRotation;
    /// <summary>
    /// Candidate Y angles used when randomRotation is set.
    /// </summary>
    public List<float> randomRotations = new List<float>();
    public bool fullRandomRotation;
    /// <summary>
    /// Y angle in degrees used when neither random option is set.
    /// </summary>
    public int defaultRotation;
    [HideInInspector]
    [SerializeField] private int uniqueId;
    [HideInInspector]
    [SerializeField] private int localId;
    #endregion

    #region Propiedades
    public int UniqueId => uniqueId;
    public int LocalId => localId;

    /// <summary>
    /// True for exactly five generic types: the coin, jigsaw, random, character and collectible
    /// reward boxes. Every other type falls through to false.
    /// </summary>
    public bool IsTypeReward
    {
        get
        {
            switch (genericType)
            {
                case GenericLevelPlatformType.RewardCoinBox:
                    return true;

                case GenericLevelPlatformType.RewardJigsawBox:
                    return true;

                case GenericLevelPlatformType.RewardRandomBox:
                    return true;

                case GenericLevelPlatformType.RewardCharacterBox:
                    return true;

                case GenericLevelPlatformType.RewardCollectibleBox:
                    return true;
            }

            return false;
        }
    }
    #endregion

    #region Editor Methods
    /// <summary>
    /// The new instance is named "Platform_Unnamed". Both ids go into private serialized fields, so
    /// only this method sets them.
    /// </summary>
    public static ChunkPlatformData Create(int localId, int uniqueId, Object parentObject)
    {
        ChunkPlatformData platformData = CreateInstance<ChunkPlatformData>();

        // Set necessary properties
        platformData.platformName = "Unnamed";
        platformData.name = $"Platform_{platformData.platformName}";
        platformData.localId = localId;
        platformData.uniqueId = uniqueId;

        return platformData;
    }

    public void Delete()
    {
        // The second argument allows destroying an asset, not just a scene object.
        DestroyImmediate(this, true);
    }

    [ContextMenu("Regenerate UniqueId")]
    public void GenerateId()
    {

    }
    #endregion

    /// <summary>
    /// The checks run in order, so randomRotation wins over fullRandomRotation. Random.Range with
    /// ints excludes its upper bound, so the pick covers every list index. An empty list gives
    /// index 0 and the lookup throws.
    /// </summary>
    public Vector3 GetRotation()
    {
        if (randomRotation)
        {
            return Vector3.up * randomRotations[Random.Range(0, randomRotations.Count)];
        }
        else if (fullRandomRotation)
        {
            // Random.Range(0, 4) gives 0 to 3, so the angle is 45, 135, 225 or 315 degrees. For
            // example, 2 gives 2 * 90 + 45 = 225.
            return Vector3.up * (Random.Range(0, 4) * 90 + 45);
        }

        return Vector3.up * defaultRotation;
    }
}
