/*
 * Serializable record of one reward instance: an id, the reward data it grants, and the taked
 * flag. RewardType reads the type from rewardData, so rewardData must be set.
 */
using UnityEngine;

[System.Serializable]
public class RuntimeReward
{
    #region Variables

    [SerializeField]
    private int id;
    public RewardData rewardData;
    public bool taked;

    public int Id => id;
    public RewardType RewardType => rewardData.type;

    #endregion Variables

    #region Methods

    public RuntimeReward(int id, RewardData rewardData)
    {
        this.id = id;
        this.rewardData = rewardData;
    }

    public RuntimeReward(int id, RewardData rewardData, bool taked)
    {
        this.id = id;
        this.rewardData = rewardData;
        this.taked = taked;
    }

    #endregion Methods
}
