using UnityEngine;

/// <summary>
/// Scene side of a tutorial step: OnTrigger and OnFinish run when the block of its key triggers
/// and finishes. The blocks outlive scenes, so the listeners are removed when this object goes.
/// </summary>
public class TutorialBlockBase : MonoBehaviour
{
    public TutorialKey key;

    public virtual void Awake()
    {
        TutorialBlock block = TutorialManager.Blocks[key];

        block.onTrigger.AddListener(OnTrigger);
        block.onFinish.AddListener(OnFinish);

        // A step left triggered (say, the game was closed before it finished) shows again when its
        // scene starts.
        if (block.Triggered) OnTrigger();
    }

    public virtual void OnDestroy()
    {
        TutorialBlock block = TutorialManager.Blocks[key];

        block.onTrigger.RemoveListener(OnTrigger);
        block.onFinish.RemoveListener(OnFinish);
    }

    public virtual void OnTrigger()
    {
    }

    public virtual void OnFinish()
    {
    }
}
