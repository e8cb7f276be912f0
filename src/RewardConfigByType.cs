/*
 * Picks which chunks receive one reward type by drawing a count and then that many chunk numbers
 * from chunkRange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardConfigByType
{
    public RewardType rewardType;
    public Range chunkRange;
    public bool setRewardCount;
    public int maxRewardCount;

    public int GetCount()
    {
        // Random.Range excludes its maximum, so the random count runs from 1 to maxRewardCount.
        return setRewardCount ? maxRewardCount : UnityEngine.Random.Range(1, maxRewardCount + 1);
    }

    public List<int> GetSortedChunkIndexesWithType()
    {
        int countOfRewardType = GetCount();
        ShuffleList<int> shufflePossibleValues = new ShuffleList<int>(chunkRange.GetAllRangeValues());

        List<int> chunksWithReward = new List<int>();
        for (int i = 0; i < countOfRewardType; i++)
        {
            // Subtracting 1 turns chunk numbers into zero-based indexes: chunkRange [1,4] with
            // draws 3 and 1 returns [0, 2] after sorting.
            int randomChunkWithReward = shufflePossibleValues.GetNextElement() - 1;
            chunksWithReward.Add(randomChunkWithReward);
        }
        chunksWithReward.Sort();

        return chunksWithReward;
    }
}
