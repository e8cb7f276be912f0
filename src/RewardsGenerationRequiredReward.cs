/*
 * Reward type that RewardGenerationSettings adds to the level whose index equals slotIndex.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardsGenerationRequiredReward
{
    public int slotIndex;
    public RewardType type;
}
