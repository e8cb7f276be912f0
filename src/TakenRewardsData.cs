/*
 * Per-mountain list of reward types that have been taken, saved in player prefs as a string of
 * "(n)" groups holding each type's integer value. AddReward loads first if needed, appends, sorts
 * with RewardTypeComparer so Jigsaw comes first, and saves. GetFirstReward reads index 0, and
 * GetAndRemoveFirstReward also removes that entry and saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TakenRewardsData : ScriptableObject
{
    #region Variables

    public int mountainId;
    [SerializeField]
    public List<RewardType> takenRewards = new List<RewardType>();

    /// <summary>
    /// Mountain ids start at 1, so id 1 reads index 0.
    /// </summary>
    public MountainData MountainData => MountainsAdministrator.MountainsData[mountainId - 1];

    public string TakenRewardsDataKey => "TakenRewardsData_M" + mountainId;

    public List<RewardType> TakenRewards => takenRewards;

    public bool DataLoaded { get; private set; }

    public bool HasRewards => takenRewards.Count > 0;

    #endregion Variables

    #region Methods

    public static TakenRewardsData Create(int mountainId, UnityEngine.Object parentObject)
    {
        TakenRewardsData takenRewardsData = CreateInstance<TakenRewardsData>();
        takenRewardsData.name = "TakenRewardsData";
        takenRewardsData.mountainId = mountainId;

        return takenRewardsData;
    }

    [ContextMenu("Delete")]
    public void Delete()
    {
        DestroyImmediate(this, true);
    }

    public void SaveData()
    {
        var rewards = new List<string>();
        foreach (var reward in takenRewards)
        {
            // Types are stored by integer value. For example, the values 0, 0 and 3 give
            // "(0)(0)(3)".
            rewards.Add(string.Format("({0})", (int)reward));
        }

        var data = string.Join(string.Empty, rewards.ToArray());
        PlayerPrefs.SetString(TakenRewardsDataKey, data);
        // Clearing DataLoaded after a save makes the next AddReward reload from prefs before it
        // appends.
        DataLoaded = false;
    }

    public void LoadData()
    {
        // The list is cleared first so loading replaces it rather than appending. A missing key
        // reads as an empty string and gives an empty list.
        takenRewards.Clear();

        var savedData = PlayerPrefs.GetString(TakenRewardsDataKey);
        var rewardsData = savedData.Split('(', ')');

        foreach (var rewardData in rewardsData)
        {
            if (string.IsNullOrEmpty(rewardData))
                continue;

            // Each piece is parsed as an int and cast to RewardType. Text that is not a number
            // makes int.Parse throw.
            var rewardType = (RewardType)int.Parse(rewardData.Trim());
            takenRewards.Add(rewardType);
        }

        DataLoaded = true;
    }

    public void AddReward(RewardType rewardType)
    {
        if (!DataLoaded)
            LoadData();

        takenRewards.Add(rewardType);
        // Sorting after every add keeps the list in comparer order, so index 0 always holds the
        // highest-ranked type.
        takenRewards.Sort(new RewardTypeComparer());
        SaveData();
    }

    public RewardType GetAndRemoveFirstReward()
    {
        var first = GetFirstReward();
        takenRewards.RemoveAt(0);
        SaveData();
        return first;
    }

    public RewardType GetFirstReward()
    {
        // An empty list makes this throw ArgumentOutOfRangeException, so check HasRewards first.
        return takenRewards[0];
    }

    public int GetCountOfRewardType(RewardType rewardType)
    {
        return takenRewards.FindAll((reward) => reward == rewardType).Count;
    }

    #endregion Methods
}
