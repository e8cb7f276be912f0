using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level item that represents the <see cref="LevelData"/> to play in <see cref="LevelSelectorMountain"/>.
/// </summary>
public class LevelSelectorElement : MonoBehaviour
{
    /// <summary>
    /// Animation to show new reward visually.
    /// </summary>
    public bool needsAnimate;

    /// <summary>
    /// References are filled by Setup from the editor and serialized, so Awake can use them without
    /// searching.
    /// </summary>
    [SerializeField, HideInInspector]
    private Image rewardImage;

    [SerializeField, HideInInspector]
    private Button selectButton;

    [SerializeField, HideInInspector]
    private Animator animator;

    /// <summary>
    /// Level data that will be loaded.
    /// </summary>
    public LevelData LevelData { get; private set; }

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onAnimationsEnd = new UnityEngine.Events.UnityEvent();
    [HideInInspector]
    public UnityEngine.Events.UnityEvent onRestockAnimationEnd = new UnityEngine.Events.UnityEvent();

    private void Awake()
    {
        selectButton.onClick.AddListener(OnSelectButtonPress);
    }

    /// <summary>
    /// Setup references using a <c>GetComponent</c> saved inside the object.
    /// </summary>
    /// <remarks>
    /// Necessary for data persistence calling from editor.
    /// </remarks>
    public void Setup()
    {
        // Depends on the child paths "Reward/Reward" and "SelectButton". Renaming them in the
        // prefab breaks Setup.
        rewardImage = transform.Find("Reward/Reward").GetComponent<Image>();
        selectButton = transform.Find("SelectButton").GetComponent<Button>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Initialize the level item with a level data.
    /// </summary>
    /// <param name="levelData">Level data that will be used.</param>
    public void Initialize(LevelData levelData)
    {
        LevelData = levelData;

        bool rewardUpdated;

        // Sets rewardUpdated to true when the level data reports it was reset. That triggers
        // the restock animation, but only after the Climb tutorial.
        LevelData.Initialize(out rewardUpdated);

        CheckRewardInformation();

        if (TutorialManager.Finished(TutorialKey.Climb) && rewardUpdated)
        {
            animator.SetTrigger("Restock");
        }
    }

    private void OnSelectButtonPress()
    {
        LevelSelectorManager.Instance.SelectLevel(this);
    }

    private void CheckRewardInformation()
    {
        // A level without a reward is put to sleep and cannot be pressed.
        SetInteractableState(LevelData.Reward.HasReward);
    }

    public void SetInteractableState(bool state)
    {
        if (state)
        {
            if (LevelData.Reward.HasReward)
            {
                rewardImage.sprite = LevelData.Reward.RewardData.icon;
            }

            selectButton.interactable = true;

            // Only plays Restock when coming out of Sleep, so an element that is already awake
            // does not replay it.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Sleep"))
            {
                animator.SetTrigger("Restock");
            }
        }
        else
        {
            selectButton.interactable = false;
            animator.SetTrigger("Sleep");
        }
    }

    /// <summary>
    /// Called by the animation. Listeners use it to know when this element's restock finished.
    /// </summary>
    private void OnRestockAnimationEnd()
    {
        onRestockAnimationEnd.Invoke();
    }
}
