/*
 * Per-mountain store of reward chunks kept in player prefs, one string per chunk under a key made
 * of the mountain id and the chunk index. Chunks loads lazily: when the list is empty or its first
 * chunk has no reward list, LoadData reads keys from chunk 0 upward until one is missing. Each
 * chunk is saved as "(id,taked,uniqueId)" groups. Claiming a reward through
 * UpdateRuntimeRewardTakeState also records its type in the taken rewards data. Restock reloads
 * the chunks, stamps the restock date and raises onRewardsRestock, and LeftTimeForRestock counts
 * down from that date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class RuntimeRewardsData : ScriptableObject
{
    #region Variables

    public const int RestockPrice = 100;

    public int mountainId;
    [Space]
    public RewardsGenerationData generationData;
    [SerializeField, HideInInspector]
    private bool loaded;

    [Space]
    public TimeObject restockTime;

    public TakenRewardsData takenData;

    [SerializeField]
    List<RuntimeRewardChunk> chunks = new List<RuntimeRewardChunk>();

    [HideInInspector]
    public UnityEvent onRewardsRestock = new UnityEvent();

    public List<RewardType> excludedRewardsForClaim = new List<RewardType>();

    /// <summary>
    /// Mountain ids start at 1, so id 1 reads index 0.
    /// </summary>
    public MountainData MountainData => MountainsAdministrator.MountainsData[mountainId - 1];

    public List<RuntimeRewardChunk> Chunks
    {
        get
        {
            if (!DataLoaded)
                LoadData();

            return chunks;
        }
    }

    private bool DataLoaded
    {
        get
        {
            // An empty list, or a first chunk with null rewards, counts as not loaded even if the
            // loaded flag is true.
            if (chunks.Count == 0)
                loaded = false;
            else
            {
                if (chunks[0].rewards == null)
                    loaded = false;
            }

            return loaded;
        }
    }

    /// <summary>
    /// For mountain 2 the chunk keys are RewardChunk_M2_0, RewardChunk_M2_1, and so on.
    /// </summary>
    string RewardChunkKeyPrefix => string.Format("RewardChunk_M{0}_", mountainId);

    string LastRestockDateKey => "LastRewardsRestockDate_M" + mountainId;
    public bool CanRestock => LeftTimeForRestock == TimeSpan.Zero;
    public TimeSpan LeftTimeForRestock
    {
        get
        {
            // Example: with a last restock at 10:00 and a restockTime of two hours, the next time
            // is 12:00. At 11:30 this returns 30 minutes. After 12:00 it clamps to zero, which
            // makes CanRestock true.
            DateTime nextTime = LastRestockDate.Add(restockTime);
            TimeSpan left = nextTime.Subtract(DateTime.Now);
            if (left.Ticks < 0)
                left = TimeSpan.Zero;
            return left;
        }
    }

    public DateTime LastRestockDate
    {
        get
        {
            return DatesManager.GetDate(LastRestockDateKey);
        }
        private set
        {
            DatesManager.UpdateDate(LastRestockDateKey, value);
        }
    }

    #endregion Variables

    #region Methods

    /// <summary>
    /// The instance exists only in memory and has only its name and mountain id set.
    /// </summary>
    public static RuntimeRewardsData Create(int mountainId, UnityEngine.Object parentObject)
    {
        RuntimeRewardsData rewardsData = CreateInstance<RuntimeRewardsData>();
        rewardsData.name = "RuntimeRewardsData";
        rewardsData.mountainId = mountainId;

        return rewardsData;
    }

    [ContextMenu("Delete")]
    public void Delete()
    {
        // Passing true lets Unity destroy the object even when it is a saved asset.
        DestroyImmediate(this, true);
    }

    /// <summary>
    /// Restocks only when no chunk 0 key is saved yet, so existing saves are kept; then reads the
    /// saved chunks, from chunk 0 up to the first index with no key.
    /// </summary>
    private void LoadData()
    {
        if (!PlayerPrefs.HasKey(RewardChunkKeyPrefix + 0))
            RestockData();

        chunks.Clear();
        for (int i = 0; PlayerPrefs.HasKey(RewardChunkKeyPrefix + i); i++)
        {
            chunks.Add(ParseChunkData(i));
        }
        loaded = true;
    }

    private void RestockData()
    {
    }

    [ContextMenu("Restock")]
    public void Restock()
    {
        // The date is stamped and listeners are notified only after LoadData, so they see the
        // reloaded chunks.
        RestockData();
        LoadData();
        LastRestockDate = DateTime.Now;
        onRewardsRestock.Invoke();
    }

    private RuntimeRewardChunk ParseChunkData(int chunkIndex)
    {
        var rewards = new List<RuntimeReward>();
        var chunkSavedData = PlayerPrefs.GetString(RewardChunkKeyPrefix + chunkIndex);
        // Splitting "(42,False,7)(13,True,3)" on both parentheses gives "", "42,False,7", "",
        // "13,True,3" and "". The empty pieces are skipped.
        var rewardsData = chunkSavedData.Split('(', ')');

        foreach (var rewardData in rewardsData)
        {
            if (string.IsNullOrEmpty(rewardData))
                continue;

            var data = new List<string>();
            foreach (var dataItem in rewardData.Split(','))
            {
                data.Add(dataItem.Trim());
            }

            // The fields are the id, the taked flag and the reward data's unique id, in that
            // order. Malformed text makes Parse throw.
            var id = int.Parse(data[0]);
            var taked = bool.Parse(data[1]);
            var rewardDataUniqueId = int.Parse(data[2]);
            rewards.Add(new RuntimeReward(id, RewardsAdministrator.GetDataByUniqueId(rewardDataUniqueId), taked));
        }
        return new RuntimeRewardChunk(chunkIndex, rewards);
    }

    private void SaveChunkData(RuntimeRewardChunk chunk)
    {
        var rewards = new List<string>();
        foreach (var reward in chunk.rewards)
        {
            // A bool is written as True or False, which bool.Parse reads back in ParseChunkData.
            rewards.Add(string.Format("({0},{1},{2})", reward.Id, reward.taked, reward.rewardData.UniqueId));
        }

        // Groups are joined with no separator, because the parentheses alone mark them.
        var data = string.Join(string.Empty, rewards.ToArray());
        PlayerPrefs.SetString(RewardChunkKeyPrefix + chunk.index, data);
    }

    public void UpdateRuntimeRewardTakeState(int chunkIndex, int rewardId)
    {
        // Reading Chunks triggers lazy loading. chunkIndex must be within the loaded list, and
        // rewardId must exist in that chunk, because GetRewardById returns null otherwise.
        var chunk = Chunks[chunkIndex];
        var reward = chunk.GetRewardById(rewardId);

        // Unless its type is excluded, the reward type is added to taken data on each call, before
        // the taked check.
        if (!excludedRewardsForClaim.Contains(reward.RewardType))
            takenData.AddReward(reward.RewardType);

        // A reward that is already taked is not saved again.
        if (reward.taked)
            return;

        reward.taked = true;

        chunk.GetRewardById(rewardId).taked = true;

        // Only this chunk's key is rewritten.
        SaveChunkData(chunk);
    }

    #endregion Methods
}
