/*
 * Serializable pair of a reward type and an integer probability.
 */
using System;
using UnityEngine;

[Serializable]
public class RandomReward
{
    public RewardType type;
    public int probability;
}
