/*
 * A level layout asset whose floor grid lives as JSON in jsonDataTextAsset. ReadDataAsset parses
 * that grid and also keeps it in RuntimeLevelData for later neighbor lookups. WriteDataAsset
 * checks a built grid for its alternating row widths and records its floor count, which drives
 * RewardSpawnFloorIndex and PlayableLenght. ReadDataAssetForEndless trims both ends of the layout
 * and cuts the rest into consecutive slices. LevelGenerationDataElement draws a difficulty from
 * percent ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LevelGenerationData : ScriptableObject
{
    public const int SubdivisionsForEndless = 6;
    /// <summary>
    /// Floors dropped from the start and from the end of a layout before endless slicing.
    /// </summary>
    public const int StartRemoveCountForEndless = 8;
    public const int EndRemoveCountForEndless = 4;

    public const int SpawnFloorIndex = 8;

    /// <summary>
    /// Used by RewardSpawnFloorIndex and PlayableLenght.
    /// </summary>
    public const int FloorCountBetweenEndFloorAndRewardFloor = 2;

    /// <summary>
    /// Platform index within a floor that LevelData.GetRuntimeLevelGenerationData replaces with the
    /// reward box.
    /// </summary>
    public const int MiddlePlatformIndex = 4;

    public string dataName;
    [SerializeField, HideInInspector] private int localId;
    [SerializeField, HideInInspector] private int uniqueId;
    public int mountainId;
    [Space]
    public TextAsset jsonDataTextAsset;
    public LevelDifficult difficult;
    public int floorCount;

    /// <summary>
    /// Falls back to the difficulty's enum name when dataName is empty; for example, an unnamed
    /// Easy layout with id 112 shows in NameWithId as "Easy (112)".
    /// </summary>
    public string Name
    {
        get
        {
            if (string.IsNullOrEmpty(dataName))
                return difficult.ToString();

            return dataName;
        }
    }

    public string NameWithId
    {
        get { return string.Format("{0} ({1})", Name, UniqueId); }
    }

    public int LocalId { get { return localId; } }
    public int UniqueId { get { return uniqueId; } }

    public RuntimeLevelGenerationData RuntimeLevelData { get; private set; }

    public MountainData MountainData { get { return MountainsAdministrator.MountainsData[mountainId - 1]; } }

    /// <summary>
    /// This will lead to the floor where the reward box will be.
    /// </summary>
    public int RewardSpawnFloorIndex { get { return floorCount - FloorCountBetweenEndFloorAndRewardFloor; } }

    /// <summary>
    /// Example: floorCount 30 gives 30 - 8 - 2 = 20 playable floors.
    /// </summary>
    public int PlayableLenght { get { return floorCount - StartRemoveCountForEndless - FloorCountBetweenEndFloorAndRewardFloor; } }

    public static LevelGenerationData Create(int localId, int uniqueId, int mountainId, UnityEngine.Object parentObject, string jsonDataTextAssetSavePathInResources)
    {
        LevelGenerationData asset = CreateInstance<LevelGenerationData>();

        asset.name = "LevelGenerationData_" + uniqueId;
        asset.localId = localId;
        asset.uniqueId = uniqueId;
        asset.mountainId = mountainId;

        asset.CreateJsonDataAsset(jsonDataTextAssetSavePathInResources, "Level_" + uniqueId);

        return asset;
    }

    #region Public Methods
    [ContextMenu("Delete")]
    public void Delete()
    {
        DestroyImmediate(this, true);
    }

    /// <summary>
    /// Joins MountainsAdministratorPaths.ResourcesPath with the given subpath and creates that
    /// folder, with any missing parents, when it does not exist.
    /// </summary>
    public void CreateJsonDataAsset(string savePathInResources, string fileName)
    {
        string savePathInAssets = MountainsAdministratorPaths.ResourcesPath + '/' + savePathInResources;

        if (!Directory.Exists(savePathInAssets))
        {
            Directory.CreateDirectory(savePathInAssets);
        }
    }

    public RuntimeLevelGenerationData ReadDataAsset()
    {
        // JsonUtility builds a new object on each call, so changes callers make to the result do
        // not reach the text asset; the result also replaces RuntimeLevelData.
        RuntimeLevelData = JsonUtility.FromJson<RuntimeLevelGenerationData>(jsonDataTextAsset.text);

        if (RuntimeLevelData == null)
        {
            Debug.LogError(string.Format("Cannot read {0} from json. Check if json is empty.", NameWithId));
            return null;
        }

        return RuntimeLevelData;
    }

    public List<RuntimeLevelGenerationData> ReadDataAssetForEndless(out RuntimeLevelGenerationData fullData)
    {
        fullData = ReadDataAsset();

        // Example: 30 floors lose indices 0 to 7, leaving 22, and then the last 4, leaving 18.
        fullData.floors.RemoveRange(0, StartRemoveCountForEndless);
        fullData.floors.RemoveRange(fullData.Count - EndRemoveCountForEndless, EndRemoveCountForEndless);

        List<RuntimeLevelGenerationData> subdivisions = new List<RuntimeLevelGenerationData>();

        List<List<int>> subdivisionsRange = new List<List<int>>();

        int currentPosition = 0;

        // Example with 18 floors: subRange is 3, giving slices [0,3], [4,7], [8,11], [12,15],
        // [16,17] and [17,17]. Each slice spans subRange + 1 floors until clamping to the last
        // index shortens the final ones.
        int subRange = fullData.Count / SubdivisionsForEndless;

        for (int i = 0; i < SubdivisionsForEndless; i++)
        {
            int firstRangeIndex = currentPosition;

            currentPosition = Mathf.Clamp(currentPosition + subRange, 0, fullData.Count - 1);

            int secondRangeIndex = currentPosition;

            currentPosition = Mathf.Clamp(currentPosition + 1, 0, fullData.Count - 1);

            subdivisionsRange.Add(new List<int>()
            {
                firstRangeIndex,secondRangeIndex
            });
        }

        for (int i = 0; i < subdivisionsRange.Count; i++)
        {
            RuntimeLevelGenerationData data = new RuntimeLevelGenerationData();

            // Both bounds are inclusive. Slices hold the same floor objects as fullData, not
            // copies.
            for (int j = subdivisionsRange[i][0]; j <= subdivisionsRange[i][1]; j++)
            {
                data.floors.Add(fullData.floors[j]);
            }

            subdivisions.Add(data);
        }

        return subdivisions;
    }

    #region Creator
    public void WriteDataAsset(RuntimeLevelGenerationData runtimeData)
    {
        if (runtimeData == null)
            throw new Exception("Data cannot be null.");

        // Rows alternate between two widths: each even-indexed floor must match floor 0 and each
        // odd-indexed floor must match floor 1. With 0 or 1 floors nothing is checked, and error
        // messages number floors from 1.
        if (runtimeData.floors.Count > 1)
        {
            int pair = runtimeData.floors[0].Length;
            int odd = runtimeData.floors[1].Length;
            for (int i = 0; i < runtimeData.floors.Count; i++)
            {
                int floorLenght = runtimeData.floors[i].Length;
                if (i % 2 == 0 && floorLenght != pair)
                {
                    throw new Exception(string.Format("Floor {0} its {1} than it should be.", i + 1, floorLenght > pair ? "longer" : "shorter"));
                }
                if (i % 2 != 0 && floorLenght != odd)
                {
                    throw new Exception(string.Format("Floor {0} its {1} than it should be.", i + 1, floorLenght > odd ? "longer" : "shorter"));
                }
            }
        }

        // Only the floor count is stored on the asset here.
        floorCount = runtimeData.floors.Count;
    }

    /// <summary>
    /// Checks two cells on the next row, then two on the previous row, and returns the first whose
    /// platform type is NotGeneric, or Vector2Int.zero. Odd rows use x and x + 1, even rows x - 1
    /// and x; for example, (3,2) checks (2,3), (3,3), (2,1) and (3,1). RuntimeLevelData must
    /// already be set by ReadDataAsset.
    /// </summary>
    private Vector2Int GetNeighborEmptyPlatformPosition(Vector2Int platformPosition)
    {
        Vector2Int[] neighborPositions = new Vector2Int[4]
        {
            new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x : platformPosition.x - 1, platformPosition.y + 1),
            new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x + 1 : platformPosition.x, platformPosition.y + 1),
            new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x : platformPosition.x - 1, platformPosition.y - 1),
            new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x + 1 : platformPosition.x, platformPosition.y - 1)
        };

        for (int i = 0; i < neighborPositions.Length; i++)
        {
            RuntimeLevelGenerationPlatform platformRuntimeData = RuntimeLevelData.GetPlatform(neighborPositions[i]);
            ChunkPlatformData platformData = MountainData.GetPlatformById(platformRuntimeData.uniqueId);

            if(platformData.genericType != GenericLevelPlatformType.NotGeneric)
            {
                if(i == neighborPositions.Length - 1)
                return Vector2Int.zero;
            }
            else
            {
                return neighborPositions[i];
            }
        }

        return Vector2Int.zero;
    }
    #endregion

    #endregion

}

[Serializable]
public class LevelGenerationDataElement
{
    /// <summary>
    /// Starts with a 0 to 100 RangeGroup holding three unnamed ranges, one for each difficulty
    /// drawn in GetDifficult.
    /// </summary>
    public LevelGenerationDataElement()
    {
        difficultiesRangeGroup = new RangeGroup(0, 100, false);

        for (int i = 0; i < 3; i++)
        {
            difficultiesRangeGroup.AddRange(string.Empty);
        }
    }

    public RangeGroup difficultiesRangeGroup;

    /// <returns>The generated level difficult based on <see cref="difficultiesRangeGroup"/></returns>
    public LevelDifficult GetDifficult()
    {
        // Subtracts each range's percent from the roll until one exceeds what is left. With
        // percents 0.5, 0.3 and 0.2, a roll of 0.6 fails the first range, drops to 0.1 and picks
        // the second range, enum value 2. If no range catches the roll, the result is Hard.
        float roll = UnityEngine.Random.value;

        for (int i = 0; i < difficultiesRangeGroup.Count; i++)
        {
            if (roll < difficultiesRangeGroup.GetPercent(i))
            {
                return (LevelDifficult)(i + 1);
            }

            roll -= difficultiesRangeGroup.GetPercent(i);
        }
        return LevelDifficult.Hard;
    }
}
