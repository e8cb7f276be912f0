/*
 * Group of reward instances that make up one chunk, identified by index. The type-list constructor
 * turns each reward type into a RuntimeReward with a random id that is unique within the chunk,
 * and the other constructor wraps rewards that are already loaded. Rewards whose taked flag is
 * false become platforms through the mountain data. A static helper picks the floor and platform
 * slots for those rewards by chunk type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RuntimeRewardChunk
{
    #region Variables
    public int index;

    public List<RuntimeReward> rewards = new List<RuntimeReward>();

    /// <summary>
    /// True when every reward is taked, and also when the list is empty, since 0 equals 0.
    /// </summary>
    public bool AllRewardsTaked => rewards.FindAll((reward) => reward.taked).Count == rewards.Count;

    #endregion Variables
    #region Methods

    public RuntimeRewardChunk(int index, List<RewardType> rewards)
    {
        this.index = index;
        foreach (var rewardType in rewards)
        {
            var rewardData = RewardsAdministrator.GetDataByType(rewardType);
            // Ids are drawn from 10 to 99, because the int Range excludes its maximum. An id is
            // drawn again while another reward in this chunk already has it, so ids stay unique
            // within the chunk.
            var randomId = UnityEngine.Random.Range(10, 100);
            while (this.rewards.Exists((runtimeReward) => runtimeReward.Id == randomId))
                randomId = UnityEngine.Random.Range(10, 100);
            this.rewards.Add(new RuntimeReward(randomId, rewardData));
        }
    }

    public RuntimeRewardChunk(int index, List<RuntimeReward> rewards)
    {
        this.index = index;
        // The passed list is stored by reference, not copied.
        this.rewards = rewards;
    }

    public List<RuntimeReward> GetNotTakedRewards()
    {
        return rewards.FindAll((reward) => !reward.taked);
    }

    public List<RuntimeChunkPlatform> ParseRewardsToRuntimeChunkPlatforms(MountainData mountainData)
    {
        var platforms = new List<RuntimeChunkPlatform>();
        var rewardsNotTaken = GetNotTakedRewards();

        foreach (var runtimeReward in rewardsNotTaken)
        {
            // Platforms keep the order of the untaken rewards.
            platforms.Add(new RuntimeChunkPlatform(mountainData.GetPlatformByRewardType(runtimeReward.RewardType)));
        }
        return platforms;
    }

    public static void GetFloorIndexAndPlatformsIndexForChunk(ChunkType chunkType, RuntimeRewardChunk rewardChunk, out int floorIndex, out List<int> platformIndices)
    {
        floorIndex = 0;
        platformIndices = new List<int>();

        var rewardsNotTaken = rewardChunk.GetNotTakedRewards();

        switch (chunkType)
        {
            case ChunkType.CommonReward:
                // Common chunks use floor 2 and centre their slots. One reward gets slot 2, two
                // get slots 1 and 3, and three get slots 1, 2 and 3. Any other count leaves the
                // list empty.
                floorIndex = 2;
                switch (rewardsNotTaken.Count)
                {
                    case 1:
                        platformIndices = new List<int> { 2 };
                        break;

                    case 2:
                        platformIndices = new List<int> { 1, 3 };
                        break;

                    case 3:
                        platformIndices = new List<int> { 1, 2, 3 };
                        break;
                }
                break;

            case ChunkType.FinalReward:
                // Final chunks use floor 4 and a single centre slot, 2, whenever any reward is
                // untaken. Other chunk types keep floor 0 and no slots.
                floorIndex = 4;
                if (rewardsNotTaken.Count > 0)
                    platformIndices = new List<int> { 2 };
                break;
        }
    }

    public RuntimeReward GetRewardById(int id)
    {
        // Returns null when no reward has the id.
        return rewards.Find((reward) => reward.Id == id);
    }

    #endregion Methods
}
