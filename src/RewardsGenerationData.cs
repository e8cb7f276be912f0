/*
 * Assigns one reward to each level of a mountain while keeping jigsaw, collection-item and
 * character rewards within what the mountain still has to unlock. RestockLevelsReward resets the
 * counters from MountainData, picks a reward per level from each level's RewardGenerationConfig,
 * writes them back with UpdateReward and raises onRestock. CheckRewardAvaliability is the one gate
 * for limited types: it consumes one unit or reports None. RewardGenerationSettings also calls it
 * and spends the same counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RewardsGenerationData : ScriptableObject
{
    #region Fields

    public int mountainId;

    [HideInInspector] public UnityEvent onRestock = new UnityEvent();

    #region LeftUnlockeableRewards

    /// <summary>
    /// These are not serialized, so they start at 0 and the three limited types read as unavailable
    /// until SetLeftUnlockeableRewards runs.
    /// </summary>
    private int leftUnlockeableJigsaws;
    private int leftUnlockeableCollectionItems;
    private int leftUnlockeableCharacters;

    #endregion

    #endregion

    #region Properties
    public MountainData MountainData
    {
        get
        {
            // mountainId is 1-based: id 1 reads MountainsData[0].
            return MountainsAdministrator.MountainsData[mountainId - 1];
        }
    }
    #endregion

    #region Methods

    public static RewardsGenerationData Create(int mountainId, UnityEngine.Object parentObject)
    {
        RewardsGenerationData rewardsGenerationData = CreateInstance<RewardsGenerationData>();
        rewardsGenerationData.name = nameof(RewardsGenerationData);
        rewardsGenerationData.mountainId = mountainId;

        return rewardsGenerationData;
    }

    [ContextMenu("Delete")]
    public void Delete()
    {
        // The true argument allows destroying this object even when it is stored as an asset.
        DestroyImmediate(this, true);
    }

    [ContextMenu("Restock Levels Reward")]
    public void RestockLevelsReward()
    {
        List<LevelData> levelsData = MountainData.LevelsData;
        List<RewardType> rewards = GetRewardsForLevels(levelsData);
        // rewards holds one entry per level in the same order, so index i pairs each level with
        // its reward.
        for (int i = 0; i < levelsData.Count; i++)
        {
            levelsData[i].UpdateReward(rewards[i]);
        }

        onRestock.Invoke();
    }

    private List<RewardType> GetRewardsForLevels(List<LevelData> levelsData)
    {
        List<RewardType> rewardsForLevels = new List<RewardType>();

        bool rewardedJigsawsInWorld = false; //Check if jigsaw in world is already rewarded 
        bool rewardedCollectionItemsInWorld = false; //Check if collection item in world is already rewarded 

        // The counts are refilled from the mountain on every call, so earlier restocks do not
        // deplete them.
        SetLeftUnlockeableRewards();

        List<RewardGenerationConfig> rewardGenerationConfigs = new List<RewardGenerationConfig>();

        foreach (LevelData levelData in levelsData)
        {
            rewardGenerationConfigs.Add(levelData.rewardGenerationConfig);
        }

        foreach (RewardGenerationConfig rewardGenerationConfig in rewardGenerationConfigs)
        {
            RewardType levelReward = RewardType.None;

            // The listed or shuffled order decides which reward is tried first; the loop stops at
            // the first available one.
            List<RewardType> possibleRewards = rewardGenerationConfig.shufflePosibleRewards ? new ShuffleList<RewardType>(rewardGenerationConfig.posibleRewards).GetList() : rewardGenerationConfig.posibleRewards;
            foreach (RewardType possibleReward in possibleRewards)
            {
                levelReward = CheckRewardAvaliability(possibleReward);
                if (levelReward != RewardType.None)
                {
                    if (levelReward == RewardType.CollectionItem)
                    {
                        if (rewardedCollectionItemsInWorld)
                        {
                            // This check uses up a jigsaw. When none is left the collection item
                            // is kept; else the item taken from the count earlier is given back.
                            levelReward = CheckRewardAvaliability(RewardType.Jigsaw);
                            if (levelReward == RewardType.None)
                            {
                                levelReward = RewardType.CollectionItem;
                            }
                            else
                            {
                                leftUnlockeableCollectionItems++;
                            }
                        }
                        else
                        {
                            rewardedCollectionItemsInWorld = true;
                        }
                    }
                    else if (levelReward == RewardType.Jigsaw)
                    {
                        // Mirrors the collection branch: a second jigsaw in the mountain is
                        // swapped for a collection item when one is left, and the jigsaw taken
                        // earlier goes back to its count. With 3 jigsaws, 2 items and every level
                        // listing only Jigsaw, the levels get Jigsaw, CollectionItem,
                        // CollectionItem, then Jigsaw once the items run out.
                        if (rewardedJigsawsInWorld)
                        {
                            levelReward = CheckRewardAvaliability(RewardType.CollectionItem);
                            if (levelReward == RewardType.None)
                            {
                                levelReward = RewardType.Jigsaw;
                            }
                            else
                            {
                                leftUnlockeableJigsaws++;
                            }
                        }
                        else
                        {
                            rewardedJigsawsInWorld = true;
                        }
                    }
                    break;
                }
            }

            // An empty list, or one where nothing is available, falls back to Coins.
            if (levelReward == RewardType.None)
            {
                levelReward = RewardType.Coins;
            }

            rewardsForLevels.Add(levelReward); //Set reward for level
        }

        return rewardsForLevels;
    }
    private void SetLeftUnlockeableRewards()
    {
        leftUnlockeableJigsaws = 0;
        // The jigsaw count sums UnlockeableJigsaws over every picture of the mountain.
        for (int i = 0; i < MountainData.jigsawPicturesData.Count; i++)
        {
            leftUnlockeableJigsaws += MountainData.jigsawPicturesData[i].UnlockeableJigsaws;
        }

        leftUnlockeableCollectionItems = MountainData.collectionData.LockedItems;
        leftUnlockeableCharacters = MountainData.CharactersData.GetUnlockeableCharacters().Count;
    }

    public RewardType CheckRewardAvaliability(RewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardType.Jigsaw:
                // Returns None at zero without changing the count; otherwise it takes one unit.
                // The other two limited types follow the same rule.
                if (leftUnlockeableJigsaws == 0)
                {
                    return RewardType.None;
                }
                leftUnlockeableJigsaws--;
                break;
            case RewardType.CollectionItem:
                if (leftUnlockeableCollectionItems == 0)
                {
                    return RewardType.None;
                }
                leftUnlockeableCollectionItems--;
                break;
            case RewardType.MountainCharacter:
                if (leftUnlockeableCharacters == 0)
                {
                    return RewardType.None;
                }
                leftUnlockeableCharacters--;
                break;
            // Other types have no limit and are returned unchanged.
            default:
                break;
        }
        return rewardType;
    }

    #endregion
}
