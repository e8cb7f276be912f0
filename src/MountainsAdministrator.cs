/*
 * Gives static access to a single MountainsAdministrator asset, loaded lazily from Resources,
 * which holds the ordered mountain list and the tutorial level. Mountain ids act as 1-based
 * positions in that list, and GetNextMountainData relies on this. MountainsAdministratorPaths
 * supplies the matching Resources-relative and project-relative folder strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class MountainsAdministrator : ScriptableObject
{
    private static MountainsAdministrator instance;

    public LevelData tutorialLevelData;
    [SerializeField] private List<MountainData> mountains = new List<MountainData>();

    public static MountainsAdministrator Instance
    {
        get
        {
            // Loads on first use from MountainsData/MountainsAdministrator; if no asset is found,
            // instance stays null and every later access tries the load again.
            if (instance == null)
            {
                instance = Resources.Load<MountainsAdministrator>(MountainsAdministratorPaths.RootPathInResources
                    + "/MountainsAdministrator");
            }
            return instance;
        }
    }
    public static List<MountainData> MountainsData
    {
        get { return Instance.mountains; }
    }
    public static MountainData LastLockedMountain
    {
        get
        {
            // Returns the first mountain in list order whose Lock is true, or null when none is.
            foreach (MountainData mountain in MountainsData)
            {
                if (mountain.Lock)
                {
                    return mountain;
                }
            }
            return null;
        }
    }
    public static LevelData TutorialLevelData
    {
        get { return Instance.tutorialLevelData; }
    }

    public static void Create()
    {
    }

    public static void SetMountainsDataList(List<MountainData> newList)
    {
        // Stores the given list reference itself instead of copying its entries.
        Instance.mountains = newList;
    }

    public static List<LevelGenerationData> GetAllLevelsGenerationData()
    {
        List<LevelGenerationData> levels = new List<LevelGenerationData>();
        foreach (MountainData mountain in MountainsData)
        {
            levels.AddRange(mountain.levelsGenerationData);
        }
        return levels;
    }

    public static MountainData GetNextMountainData(MountainData currentMountainData)
    {
        // Because ids are 1-based, mountainId is already the index of the next entry: with 3
        // mountains, id 2 returns MountainsData[2] and id 3 returns null.
        if (currentMountainData.mountainId == MountainsData.Count)
        {
            return null;
        }

        return MountainsData[currentMountainData.mountainId];
    }

    #region FlowMethods

    public static void InitializeTutorialLevel()
    {
        // Takes the first possible reward, so an empty posibleRewards list throws here; the out
        // value of Initialize is discarded.
        TutorialLevelData.UpdateReward(TutorialLevelData.rewardGenerationConfig.posibleRewards[0]);
        TutorialLevelData.Initialize(out _);
    }

    #endregion
}

public static class MountainsAdministratorPaths
{
    public const string ResourcesPath = "Assets/Resources";
    public static string RootPath
    {
        // Project-relative paths for editor use; the InResources constants below are the form
        // Resources.Load expects, without the Assets/Resources prefix.
        get { return ResourcesPath + '/' + RootPathInResources; }
    }
    public static string MountainsDataPath
    {
        get { return ResourcesPath + '/' + MountainsDataPathInResources; }
    }
    public const string RootPathInResources = "MountainsData";
    public const string MountainsDataPathInResources = "MountainsData/Mountains";
    public const string CustomLevelsDataPathInResources = "MountainsData/CustomLevels";
}
