/*
 * Holds a mountain's data and the template group and reward UI for its rewards, and tracks the
 * groups it spawns. Awake and the restock handler both route to Setup. Clear destroys each tracked
 * group and empties the list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MountainSelectorElement : MonoBehaviour
{
    public MountainData mountainData;
    public RewardGroupUI originalRewardGroupUI;
    public RewardUI originalRewardUI;

    List<RewardGroupUI> rewardGroups = new List<RewardGroupUI>();

    private void Awake()
    {
        Setup();
    }
    private void OnDestroy()
    {
        
    }

    [ContextMenu("Setup")]
    public void Setup()
    {
        
    }
    [ContextMenu("Clear")]
    public void Clear()
    {
        foreach (var item in rewardGroups)
        {
            // Destroy is not allowed outside play mode, so DestroyImmediate is used in the editor.
            if (!Application.isPlaying)
            {
                DestroyImmediate(item.gameObject);
            }
            else
            {
                Destroy(item.gameObject);
            }
        }

        rewardGroups.Clear();
    }

    private void OnRewardsRestock()
    {
        Setup();
    }
}
