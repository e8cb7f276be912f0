/*
 * Expands one basic reward entry into count copies of its type; a count of zero or less gives an
 * empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardsGenerationBasicReward
{
    public RewardType type;
    public int count;

    public List<RewardType> GetRewards()
    {
        List<RewardType> rewards = new List<RewardType>();
        for (int i = 0; i < count; i++)
        {
            rewards.Add(type);
        }

        return rewards;
    }
}
