/*
 * Spreads a pool of basic rewards, plus fixed required rewards, across levels. GetAllBasicRewards
 * expands each basic entry into count copies. GetRandomRewards deals that pool into one list for
 * each entry of rewardSlotsPerLevel, checking every reward against the counters of the given
 * RewardsGenerationData and consuming them as it goes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardGenerationSettings
{
    public List<int> rewardSlotsPerLevel = new List<int>();
    public List<RewardsGenerationBasicReward> basicRewards = new List<RewardsGenerationBasicReward>();
    public List<RewardsGenerationRequiredReward> requiredRewards = new List<RewardsGenerationRequiredReward>();

    #region Properties

    public bool HasRequiredRewards
    {
        get { return requiredRewards.Count > 0; }
    }

    #endregion

    public List<RewardType> GetAllBasicRewards()
    {
        List<RewardType> rewards = new List<RewardType>();

        foreach (RewardsGenerationBasicReward basicReward in basicRewards)
        {
            rewards.AddRange(basicReward.GetRewards());
        }

        return rewards;
    }

    public List<List<RewardType>> GetRandomRewards(RewardsGenerationData generationData)
    {
        List<List<RewardType>> rewardsPerLevel = new List<List<RewardType>>();
        ShuffleList<RewardType> basicRewardsShuffled = new ShuffleList<RewardType>(GetAllBasicRewards());
        ShuffleList<int> rewardsPerLevelShuffled = new ShuffleList<int>(rewardSlotsPerLevel);

        for (int levelIndex = 0; levelIndex < rewardSlotsPerLevel.Count; levelIndex++)
        {
            List<RewardType> currentLevelRewards = new List<RewardType>();

            // Each level's slot count is the next element of a ShuffleList built over
            // rewardSlotsPerLevel.
            int countOfRewardsInLevel = rewardsPerLevelShuffled.GetNextElement();
            for (int j = 0; j < countOfRewardsInLevel; j++) //Basic Rewards
            {
                // Once the basic pool is used up, the remaining slots in this level and in later
                // levels get no basic rewards.
                if (basicRewardsShuffled.LeftElements == 0) break;

                RewardType currentReward = basicRewardsShuffled.GetNextElement();

                RewardType rewardAvaliable = generationData.CheckRewardAvaliability(currentReward);
                // CheckRewardAvaliability returns None for a limited type with nothing left, and
                // that None is still added to the level.
                currentLevelRewards.Add(rewardAvaliable); //Try add current reward to levels
            }

            if (HasRequiredRewards)
            {
                foreach (RewardsGenerationRequiredReward requiredReward in requiredRewards) //Required Rewards
                {
                    // Required rewards are appended after the basic ones, only to the level whose
                    // index equals slotIndex.
                    if (levelIndex == requiredReward.slotIndex)
                    {
                        RewardType rewardAvaliable = generationData.CheckRewardAvaliability(requiredReward.type);
                        currentLevelRewards.Add(rewardAvaliable); //Try add required reward to levels
                    }
                }
            }

            rewardsPerLevel.Add(currentLevelRewards);
        }

        return rewardsPerLevel;
    }
}
