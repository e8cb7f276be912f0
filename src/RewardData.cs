/*
 * Asset describing one reward type: its icon, mesh, material and share texts, plus an id set from
 * the editor context menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RewardData", menuName = "Reward/Reward Data")]
public class RewardData : ScriptableObject
{
    public RewardType type;
    [SerializeField, HideInInspector] private int uniqueId;

    [Space]
    public Sprite icon;
    [Space]
    public Mesh mesh;
    public Material material;
    [Space]
    public List<string> screenshootShareTexts = new List<string>();

    public int UniqueId
    {
        get { return uniqueId; }
    }

    [ContextMenu("Generate Unique Id")]
    private void GenerateUniqueId()
    {
        // Only an unset id (0) is replaced, so running the menu item again keeps an existing id.
        if (uniqueId == 0)
        {
            uniqueId = RewardsAdministrator.GetRandomIdForRewardData();
        }
    }
}
