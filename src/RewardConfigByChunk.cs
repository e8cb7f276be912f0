/*
 * Reward count for a span of chunks: ChunkInRange tests chunkRange inclusively, and
 * GetRandomRewardCount returns rewardCount when setRewardCount is on, otherwise an inclusive draw
 * from rewardCountRange.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardConfigByChunk
{
    public Range chunkRange;
    public Range rewardCountRange;
    public bool setRewardCount;
    public int rewardCount;

    public bool ChunkInRange(int chunkIndex)
    {
        return chunkRange.InRange(chunkIndex);
    }
    public int GetRandomRewardCount()
    {
        if (setRewardCount)
        {
            return rewardCount;
        }
        return rewardCountRange.GetRandomValue();
    }
}
