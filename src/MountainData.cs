/*
 * A mountain asset holding its layouts, platform kinds, levels, jigsaw pictures and restock
 * settings, with lock and restock state kept in PlayerPrefs under keys built from mountainId.
 * Initialize starts the restock timer once every level's reward is taken and fires onUnlock for an
 * unlock made since the last call. Restock then regenerates rewards, gives each level a layout of
 * its difficulty, counts the restock and stops the timer. The editor add methods give each child a
 * random local id and a unique id made by appending it to mountainId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "MountainData", menuName = "Mountain/Data", order = 1000)]
public class MountainData : ScriptableObject
{
    public int mountainId;
    public bool defaultUnlocked;
    [HideInInspector]
    [SerializeField] private bool unlocked;

    [CustomHeader("Restock")]
    public int restockPrice;
    public TimeObject restockTime;

    public RewardsGenerationData rewardsGenerationData;

    public List<LevelGenerationData> levelsGenerationData = new List<LevelGenerationData>();
    public List<ChunkPlatformData> platformsData = new List<ChunkPlatformData>();
    public List<Texture> randomBasePlatformTextures = new List<Texture>();

    [SerializeField] private List<LevelData> levelsData = new List<LevelData>();

    // State
    [HideInInspector]
    public UnityEvent onUnlock = new UnityEvent();

    #region Restock
    [HideInInspector]
    public UnityEvent onRestock = new UnityEvent();
    [HideInInspector]
    public UnityEvent onRestockTimerStart = new UnityEvent();

    // Jigsaw
    public const int JigsawPicturesCount = 5;
    public List<JigsawPictureData> jigsawPicturesData = new List<JigsawPictureData>();

    // Characters
    public CharactersData charactersData;
    #endregion

    public CollectionData collectionData;

    #region Properties
    private string LockKey { get { return string.Format("MountainLock_M{0}", mountainId); } }
    /// <summary>
    /// With defaultUnlocked the mountain always reads unlocked and writes are ignored; otherwise
    /// the state comes from ExtendedPlayerPrefs under LockKey.
    /// </summary>
    public bool Lock
    {
        get
        {
            if (defaultUnlocked)
                return false;

            return ExtendedPlayerPrefs.GetBool(LockKey, true);
        }
        set
        {
            if (defaultUnlocked)
                return;

            // Only a change from locked to unlocked sets the serialized unlocked flag, which
            // Initialize turns into one onUnlock event and then clears.
            if(Lock && !value)
            {
                unlocked = true;
            }

            ExtendedPlayerPrefs.SetBool(LockKey, value);
        }
    }

    public bool Unlocked { get { return unlocked; } }

    public int RestockPrice { get { return restockPrice; } }

    private string LastRestockDateKey
    {
        get { return "LastMountainRestockDate_M" + mountainId; }
    }
    /// <summary>
    /// True once restockTime has passed since LastRestockDate. While the timer is not started
    /// LastRestockDate reads as now, so a positive restockTime keeps this false.
    /// </summary>
    public bool CanRestock
    {
        get { return LeftTimeForRestock == TimeSpan.Zero; }
    }

    private string RestockTimesKey { get { return "MountainRestockTimes" + mountainId; } }
    public int RestockTimes
    {
        get { return PlayerPrefs.GetInt(RestockTimesKey); }
        set { PlayerPrefs.SetInt(RestockTimesKey, value); }
    }
    public string RestockTimerStartedKey { get { return "RestockTimerStarted_M" + mountainId; } }
    public bool RestockTimerStarted
    {
        get { return ExtendedPlayerPrefs.GetBool(RestockTimerStartedKey); }
        set { ExtendedPlayerPrefs.SetBool(RestockTimerStartedKey, value); }
    }
    public TimeSpan LeftTimeForRestock
    {
        get
        {
            // Example: a restock time of 2 hours stamped at 10:00 leaves 0:30 at 11:30; after
            // 12:00 the negative span is clamped to zero.
            DateTime expireDate = LastRestockDate.Add(restockTime);
            TimeSpan result = expireDate.Subtract(DateTime.Now);

            if (result.Ticks < 0)
                result = TimeSpan.Zero;

            return result;
        }
    }
    /// <summary>
    /// Writes go through DatesManager under LastRestockDateKey, and only Initialize and Restock
    /// make them.
    /// </summary>
    public DateTime LastRestockDate
    {
        get
        {
            if (!RestockTimerStarted)
                return DateTime.Now;

            return DatesManager.GetDate(LastRestockDateKey);
        }
        private set { DatesManager.UpdateDate(LastRestockDateKey, value); }
    }


    public string LevelsGenerationJsonDataPathInResources
    {
        get { return string.Format("{0}/JsonData_{1}", MountainsAdministratorPaths.MountainsDataPathInResources, mountainId); }
    }
    public string LevelsGenerationJsonDataPath
    {
        get { return string.Format("{0}/JsonData_{1}", MountainsAdministratorPaths.MountainsDataPath, mountainId); }
    }

    public List<LevelData> LevelsData { get { return levelsData; } }

    /// <summary>
    /// True when no level has an untaken reward, including when there are no levels. It reads each
    /// level's Reward, so the levels must be initialized first.
    /// </summary>
    public bool AllRewardsTaked
    {
        get
        {
            return LevelsData.FindAll((LevelData levelData) => !levelData.Reward.Taked).Count == 0;
        }
    }

    public CharactersData CharactersData { get { return charactersData; } }

    #endregion

    #region Public Methods

    /// <summary>
    /// Creates the JSON folder, one layout, the rewards data, JigsawPicturesCount pictures numbered
    /// from 1 and the collection data, passing this asset to each child creator.
    /// </summary>
    public static MountainData Create(int id)
    {
        MountainData asset = ScriptableObject.CreateInstance<MountainData>();

        asset.mountainId = id;

        if (!Directory.Exists(asset.LevelsGenerationJsonDataPath))
        {
            Directory.CreateDirectory(asset.LevelsGenerationJsonDataPath);
        }

        asset.AddLevelGenerationData(asset.LevelsGenerationJsonDataPathInResources);

        asset.rewardsGenerationData = RewardsGenerationData.Create(id, asset);

        // Create jigsaws data
        for (int i = 0; i < JigsawPicturesCount; i++)
            asset.jigsawPicturesData.Add(JigsawPictureData.Create(id, i + 1, asset));

        asset.collectionData = CollectionData.Create(id, asset);

        return asset;
    }
    public void Delete()
    {
    }

    public void AddLevelGenerationData(string jsonDataTextAssetSavePathInResources)
    {
        // Random.Range with ints excludes the upper bound, so local ids run 10 to 99 and always
        // have two digits. It rerolls until the id is unused; for example, mountain 3 and id 42
        // give unique id 342.
        int randomId = UnityEngine.Random.Range(10, 100);

        while (levelsGenerationData.Exists((LevelGenerationData generationData) => generationData.LocalId == randomId))
        {
            randomId = UnityEngine.Random.Range(10, 100);
        }

        levelsGenerationData.Add(
            LevelGenerationData.Create(randomId, int.Parse(mountainId.ToString() + randomId), mountainId, this, jsonDataTextAssetSavePathInResources)
            );
    }
    /// <summary>
    /// Removed from the list before the asset is destroyed.
    /// </summary>
    public void DeleteLevelGenerationData(LevelGenerationData generationData)
    {
        levelsGenerationData.Remove(generationData);
        generationData.Delete();
    }

    public void AddPlatform()
    {
        int randomId = UnityEngine.Random.Range(10, 100);

        // Same id scheme as AddLevelGenerationData.
        while (platformsData.Exists((ChunkPlatformData platformData) => platformData.LocalId == randomId))
        {
            randomId = UnityEngine.Random.Range(10, 100);
        }

        platformsData.Add(
            ChunkPlatformData.Create(randomId, int.Parse(mountainId.ToString() + randomId), this)
            );
    }
    public void DeletePlatform(ChunkPlatformData levelPlatformData)
    {
        platformsData.Remove(levelPlatformData);
        levelPlatformData.Delete();
    }

    [ContextMenu("Add Level")]
    public void AddLevelData()
    {
        int randomId = UnityEngine.Random.Range(10, 100);
        while (levelsData.Exists((LevelData levelData) => levelData.LocalId == randomId))
        {
            randomId = UnityEngine.Random.Range(10, 100);
        }

        levelsData.Add(LevelData.Create(randomId, int.Parse(mountainId.ToString() + randomId), mountainId, this));
    }

    public void DeleteLevelData(LevelData levelData)
    {
        levelsData.Remove(levelData);
        levelData.Delete();
    }

    /// <summary>
    /// The timer starts only on the first call that finds all rewards taken; later calls leave
    /// LastRestockDate alone until Restock clears RestockTimerStarted.
    /// </summary>
    public void Initialize()
    {
        if (AllRewardsTaked)
        {
            if (!RestockTimerStarted)
            {
                RestockTimerStarted = true;
                LastRestockDate = DateTime.Now;

                onRestockTimerStart.Invoke();
            }
        }
        if (unlocked)
            onUnlock.Invoke();

        // Cleared so that each unlock raises onUnlock once.
        unlocked = false;
    }

    public void Unlock()
    {
        Lock = false;

    }

    public LevelGenerationData GetRandomLevelGenerationByDifficult(LevelDifficult difficult)
    {
        List<LevelGenerationData> avaliableGenerationDatas = GetAllLevelsGenerationDataByDifficult(difficult);

        // Random.Range excludes the upper bound, so any index of the filtered list can be picked.
        return avaliableGenerationDatas[UnityEngine.Random.Range(0, avaliableGenerationDatas.Count)];
    }

    public List<LevelGenerationData> GetAllLevelsGenerationDataByDifficult(LevelDifficult difficult)
    {
        return levelsGenerationData.FindAll(
            (LevelGenerationData generationData) => generationData.difficult == difficult);
    }

    public LevelGenerationData GetLevelGenerationDataById(int id)
    {
        // Returns the first layout with a matching UniqueId, or null when none matches, for
        // example for the 0 a level reads before any id is stored.
        return levelsGenerationData.Find((LevelGenerationData chunk) => chunk.UniqueId == id);
    }
    public LevelGenerationData GetLevelGenerationDataByName(string name)
    {
        return levelsGenerationData.Find((LevelGenerationData chunk) => chunk.dataName == name);
    }

    private void ReloadLevelsGenerationData()
    {
        // Each difficulty gets its own ShuffleList, so a level draws its next layout from those of
        // its own difficulty through GetNextElement.
        ShuffleList<LevelGenerationData> easyChunksList = new ShuffleList<LevelGenerationData>(GetAllLevelsGenerationDataByDifficult(LevelDifficult.Easy));
        ShuffleList<LevelGenerationData> mediumChunksList = new ShuffleList<LevelGenerationData>(GetAllLevelsGenerationDataByDifficult(LevelDifficult.Medium));
        ShuffleList<LevelGenerationData> hardChunksList = new ShuffleList<LevelGenerationData>(GetAllLevelsGenerationDataByDifficult(LevelDifficult.Hard));

        foreach (LevelData levelData in LevelsData)
        {
            int newChunkGenerationId = 0;

            switch (levelData.difficult)
            {
                case LevelDifficult.Easy:
                    newChunkGenerationId = easyChunksList.GetNextElement().UniqueId;
                    break;
                case LevelDifficult.Medium:
                    newChunkGenerationId = mediumChunksList.GetNextElement().UniqueId;
                    break;
                case LevelDifficult.Hard:
                    newChunkGenerationId = hardChunksList.GetNextElement().UniqueId;
                    break;
            }

            levelData.UpdateGenerationDataId(newChunkGenerationId);
        }
    }
    public ChunkPlatformData GetPlatformById(int id)
    {
        return platformsData.Find((ChunkPlatformData platform) => platform.UniqueId == id);
    }

    /// <summary>
    /// First match in list order; null when the mountain has no platform of that type.
    /// </summary>
    public ChunkPlatformData GetPlatformByGenericType(GenericLevelPlatformType genericType)
    {
        return platformsData.Find((platformData) => platformData.genericType == genericType);
    }
    public ChunkPlatformData GetPlatformByRewardType(RewardType rewardType)
    {
        return GetPlatformByGenericType(RewardTypeToGenericLevelPlatformType(rewardType));
    }

    public LevelData GetLevelDataByName(string name)
    {
        return levelsData.Find((data) => data.dataName == name);
    }
    public void ForceLevelsDataInitialization()
    {
        foreach (LevelData data in LevelsData)
        {
            // Each level's reward-updated flag is discarded here, but the levels still raise their
            // own events.
            data.Initialize(out _);
        }
    }

    public Texture GetRandomBasePlatformTexture()
    {
        return randomBasePlatformTextures[UnityEngine.Random.Range(0, randomBasePlatformTextures.Count)];
    }

    /// <summary>
    /// Maps each reward type to its box platform type; any other value maps to NotGeneric.
    /// </summary>
    public GenericLevelPlatformType RewardTypeToGenericLevelPlatformType(RewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardType.Coins:
                return GenericLevelPlatformType.RewardCoinBox;
            case RewardType.Jigsaw:
                return GenericLevelPlatformType.RewardJigsawBox;
            case RewardType.CollectionItem:
                return GenericLevelPlatformType.RewardCollectibleBox;
            case RewardType.Random:
                return GenericLevelPlatformType.RewardRandomBox;
            case RewardType.MountainCharacter:
                return GenericLevelPlatformType.RewardCharacterBox;
            default:
                return GenericLevelPlatformType.NotGeneric;
        }
    }

    // Misc
    [ContextMenu("Restock")]
    public void Restock()
    {
        // Rewards are regenerated before layouts, then the restock is counted and stamped.
        // Clearing RestockTimerStarted last lets the next Initialize that finds all rewards taken
        // start a new timer.
        rewardsGenerationData.RestockLevelsReward();
        ReloadLevelsGenerationData();

        RestockTimes++;
        LastRestockDate = DateTime.Now;
        onRestock.Invoke();

        RestockTimerStarted = false;
    }

    /// <summary>
    /// Picks the first picture, in list order, that still has unlockable pieces; with none left,
    /// the first picture, and nothing is unlocked.
    /// </summary>
    public void UnlockRandomJigsaw(out int pictureDataIndex)
    {
        JigsawPictureData pictureData = jigsawPicturesData[0];

        foreach (JigsawPictureData _pictureData in jigsawPicturesData)
        {
            if (_pictureData.UnlockeableJigsaws > 0)
            {
                pictureData = _pictureData;
                break;
            }
        }

        pictureData.UnlockRandomJigsaw();
        // IndexOf gives the chosen picture's position, which is 0 when the fallback picture is
        // used.
        pictureDataIndex = jigsawPicturesData.IndexOf(pictureData);
    }
    #endregion
}
