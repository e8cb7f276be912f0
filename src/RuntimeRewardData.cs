/*
 * Links a level to its reward data and saves whether that reward was taken. The flag is a bool in
 * player prefs under the level's RewardDataKey plus "_Taked". HasReward is false when no reward
 * data is set.
 */
using UnityEngine;

[System.Serializable]
public class RuntimeRewardData
{
    #region Variables

    [SerializeField, HideInInspector]
    LevelData levelData;
    [SerializeField, HideInInspector]
    RewardData rewardData;

    public RewardData RewardData => rewardData;

    public RewardType Type => rewardData.type;

    /// <summary>
    /// Type and RewardData assume HasReward is true. Type dereferences rewardData.
    /// </summary>
    public bool HasReward => rewardData != null;

    string TakedKey => string.Format("{0}_Taked", levelData.RewardDataKey);

    public bool Taked
    {
        get
        {
            return ExtendedPlayerPrefs.GetBool(TakedKey);
        }
        set
        {
            ExtendedPlayerPrefs.SetBool(TakedKey, value);
        }
    }
    #endregion Variables

    #region Methods

    public RuntimeRewardData(LevelData levelData, RewardData rewardData)
    {
        this.levelData = levelData;
        this.rewardData = rewardData;
    }

    public void ClearSavedData()
    {
        PlayerPrefs.DeleteKey(TakedKey);
    }
    #endregion Methods
}
