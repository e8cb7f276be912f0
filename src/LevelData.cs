/*
 * A level asset that ties one level slot of a mountain to its layout and its reward, both chosen
 * at run time through PlayerPrefs keys built from the mountain id and the level's unique id.
 * Initialize must run before GetRuntimeLevelGenerationData or Reward are used. It loads
 * GenerationData (the custom asset, or the mountain's layout under the stored id) and Reward,
 * reports and clears any change flagged by UpdateReward, then raises onInitializationEnd.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class LevelData : ScriptableObject
{
    public string dataName;
    [SerializeField, HideInInspector] private int localId;
    [SerializeField, HideInInspector] private int uniqueId;
    [SerializeField, HideInInspector] private int mountainId;
    public LevelDifficult difficult;
    public Sprite mountainFaceSprite;
    [Space]
    public bool hasCustomGenerationData;
    public LevelGenerationData customGenerationData;
    [Space]
    public RewardGenerationConfig rewardGenerationConfig;

    // State
    [HideInInspector]
    public UnityEvent onInitializationEnd = new UnityEvent();
    [HideInInspector]
    public UnityEvent onRewardUpdated = new UnityEvent();
    [HideInInspector]
    public UnityEvent onRewardTaked = new UnityEvent();

    private bool rewardUpdated = false;

    #region Properties
    public int LocalId { get { return localId; } }
    public int UniqueId { get { return uniqueId; } }
    /// <summary>
    /// mountainId is 1-based: mountain 1 reads index 0 of MountainsAdministrator.MountainsData.
    /// </summary>
    public MountainData MountainData { get { return MountainsAdministrator.MountainsData[mountainId - 1]; } }

    /// <summary>
    /// Example: mountain 2 with unique id 215 gives the key "LevelGenerationData_M2_L215".
    /// </summary>
    public string GenerationDataIdKey { get { return string.Format("LevelGenerationData_M{0}_L{1}", mountainId, UniqueId); } }
    private int GenerationDataId
    {
        // PlayerPrefs.GetInt returns 0 for a key never set, so the id reads as 0 until
        // UpdateGenerationDataId stores one.
        get { return PlayerPrefs.GetInt(GenerationDataIdKey); }
        set { PlayerPrefs.SetInt(GenerationDataIdKey, value); }
    }

    public LevelGenerationData GenerationData { get; private set; }

    public string RewardDataKey { get { return string.Format("LevelReward_M{0}_L{1}", mountainId, UniqueId); } }
    private string RewardRawData
    {
        get { return PlayerPrefs.GetString(RewardDataKey); }
        set { PlayerPrefs.SetString(RewardDataKey, value); }
    }

    public RuntimeRewardData Reward { get; private set; }
    #endregion

    public static LevelData Create(int localId, int uniqueId, int mountainId, UnityEngine.Object parentObject)
    {
        LevelData asset = CreateInstance<LevelData>();

        asset.name = "LevelData_" + uniqueId;
        asset.localId = localId;
        asset.uniqueId = uniqueId;
        asset.mountainId = mountainId;

        return asset;
    }


    #region Public Methods
    [ContextMenu("Delete")]
    public void Delete()
    {
        DestroyImmediate(this, true);
    }

    /// <summary>
    /// The out parameter takes the flag before it is cleared, so each UpdateReward is reported by
    /// the next Initialize only.
    /// </summary>
    public void Initialize(out bool rewardUpdated)
    {
        LoadGenerationData();
        LoadReward();

        rewardUpdated = this.rewardUpdated;

        if (this.rewardUpdated)
        {
            onRewardUpdated.Invoke();
        }

        this.rewardUpdated = false;

        onInitializationEnd.Invoke();
    }

    public RuntimeLevelGenerationData GetRuntimeLevelGenerationData()
    {
        // Each call parses the JSON into a new object, then overwrites the middle platform of the
        // reward floor with the mountain's Flag platform.
        RuntimeLevelGenerationData result = GenerationData.ReadDataAsset();

        // Set the reward box
        ChunkPlatformData rewardBoxPlatformData = MountainData.GetPlatformByGenericType(GenericLevelPlatformType.Flag);

        // Example: with floorCount 30 the reward floor is index 28, and the box replaces platform
        // index 4 there.
        result.floors[GenerationData.RewardSpawnFloorIndex].platforms[LevelGenerationData.MiddlePlatformIndex] = new RuntimeLevelGenerationPlatform(rewardBoxPlatformData);

        return result;
    }

    private void LoadGenerationData()
    {
        // A custom asset bypasses the stored id, so UpdateGenerationDataId does not change the
        // layout of such a level.
        if (hasCustomGenerationData)
        {
            GenerationData = customGenerationData;
            return;
        }
        GenerationData = MountainData.GetLevelGenerationDataById(GenerationDataId);
    }
    public void UpdateGenerationDataId(int newId)
    {
        GenerationDataId = newId;
    }


    private void LoadReward()
    {
        string rewardIdText = RewardRawData.Trim();
        // The stored text is the reward UniqueId written by UpdateReward; int.Parse throws
        // FormatException when the text is not a whole number.
        int rewardUniqueId = int.Parse(rewardIdText);

        RuntimeRewardData reward = new RuntimeRewardData(this, RewardsAdministrator.GetDataByUniqueId(rewardUniqueId));

        // A reward already taken is replaced in memory by one of the config's rewardWhenTake type;
        // the saved id is left as it is.
        if (reward.Taked)
        {
            Reward = new RuntimeRewardData(this, RewardsAdministrator.GetDataByType(rewardGenerationConfig.rewardWhenTake));
        }
        else
        {
            Reward = reward;

        }
    }
    public void UpdateReward(RewardType newReward)
    {
        RewardRawData = RewardsAdministrator.GetDataByType(newReward).UniqueId.ToString();

        // LoadReward runs first so that ClearSavedData acts on the Reward just built from the new
        // id.
        LoadReward();

        Reward.ClearSavedData();

        rewardUpdated = true;
    }
    #endregion
}
