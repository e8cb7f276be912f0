/*
 * Per-level reward settings; RewardsGenerationData tries posibleRewards in listed order, or
 * shuffled when shufflePosibleRewards is set, and gives the first one available.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardGenerationConfig
{
    public const RewardType RewardWhenPosibleRewardsNotAvaliable = RewardType.Coins;

    public bool shufflePosibleRewards;
    public RewardType rewardWhenTake;
    public List<RewardType> posibleRewards = new List<RewardType>();
}
