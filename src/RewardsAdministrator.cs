/*
 * Static lookups over the reward data list held in a lazily loaded asset at Resources path
 * Rewards/RewardsAdministrator.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RewardsAdministrator", menuName = "Rewards/Administrator")]
public class RewardsAdministrator : ScriptableObject
{
    #region Fields

    private static RewardsAdministrator instance;

    public List<RewardData> rewardsData = new List<RewardData>();

    #endregion

    #region Properties
    public static RewardsAdministrator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<RewardsAdministrator>("Rewards/RewardsAdministrator");
            }
            return instance;
        }
    }
    #endregion

    #region Methods

    public static int GetRandomIdForRewardData()
    {
        // Random.Range excludes its int maximum, so ids run from 100 to 999, and a new id is drawn
        // while any entry of rewardsData already has it.
        int randomId = Random.Range(100, 1000);
        while (Instance.rewardsData.Exists(rewardData => rewardData.UniqueId == randomId))
        {
            randomId = Random.Range(100, 1000);
        }
        return randomId;
    }

    public static RewardData GetDataByUniqueId(int uniqueId)
    {
        // List.Find gives the first match, or null when there is none.
        return Instance.rewardsData.Find(reward => reward.UniqueId == uniqueId);
    }

    public static RewardData GetDataByType(RewardType type)
    {
        // None has no data entry, so it returns null before any search.
        if (type == RewardType.None)
        {
            return null;
        }

        return Instance.rewardsData.Find(reward => reward.type == type);
    }

    #endregion
}
