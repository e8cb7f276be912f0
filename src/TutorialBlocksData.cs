using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data asset of the tutorial steps: each block's key, the step that must be finished before it
/// can trigger, and its message. Loaded by TutorialManager from Resources.
/// </summary>
[CreateAssetMenu(fileName = "TutorialBlocksData", menuName = "Tutorial/Tutorial Blocks Data")]
public class TutorialBlocksData : ScriptableObject
{
    public List<TutorialBlock> blocks = new List<TutorialBlock>();
}
