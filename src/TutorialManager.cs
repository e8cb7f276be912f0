using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial steps by key. The blocks are built once from the data asset in Resources and live
/// across scenes; their triggered and finished state is kept in PlayerPrefs by TutorialBlock.
/// </summary>
public static class TutorialManager
{
    public const string DataPath = "Others/TutorialBlocksData";

    private static TutorialBlocksData data;
    private static bool dataLoaded;
    private static Dictionary<TutorialKey, TutorialBlock> blocks;

    /// <summary>
    /// Every TutorialKey but None, with its block. A key the asset leaves out gets a block with no
    /// prerequisite and no message.
    /// </summary>
    public static Dictionary<TutorialKey, TutorialBlock> Blocks
    {
        get
        {
            // Built again only when the loaded asset was destroyed (a fresh run).
            if (blocks == null || (dataLoaded && data == null))
            {
                BuildBlocks();
            }

            return blocks;
        }
    }

    public static bool Finished(TutorialKey key)
    {
        return Blocks[key].Finished;
    }

    public static bool Triggered(TutorialKey key)
    {
        return Blocks[key].Triggered;
    }

    public static bool CanTrigger(TutorialKey key)
    {
        return Blocks[key].CanTrigger;
    }

    /// <summary>
    /// Triggers the step if it can trigger (see TutorialBlock.CanTrigger); onFinish runs when it
    /// finishes in this session. Returns whether it triggered.
    /// </summary>
    public static bool Trigger(TutorialKey key, Action onTrigger = null, Action onFinish = null)
    {
        return Blocks[key].Trigger(onTrigger, onFinish);
    }

    /// <summary>
    /// Finishes a triggered step. Returns whether it finished.
    /// </summary>
    public static bool Finish(TutorialKey key)
    {
        return Blocks[key].Finish();
    }

    private static void BuildBlocks()
    {
        data = Resources.Load<TutorialBlocksData>(DataPath);
        dataLoaded = data != null;

        if (!dataLoaded) Debug.LogError(string.Format("Tutorial blocks data not found at Resources/{0}.", DataPath));

        blocks = new Dictionary<TutorialKey, TutorialBlock>();

        if (dataLoaded)
        {
            foreach (TutorialBlock block in data.blocks)
            {
                if (block.key != TutorialKey.None) blocks[block.key] = block;
            }
        }

        foreach (TutorialKey key in Enum.GetValues(typeof(TutorialKey)))
        {
            if (key == TutorialKey.None || blocks.ContainsKey(key)) continue;

            blocks[key] = new TutorialBlock { key = key, blockFinishedForTrigger = TutorialKey.None, message = string.Empty };
        }
    }
}
