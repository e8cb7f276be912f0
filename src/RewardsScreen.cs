/*
 * Reward claiming screen for the selected mountain's taken rewards. Open rebuilds one icon box per
 * taken reward, with at most one for Jigsaw, and shows the first reward's mesh. Claim picks the
 * matching sub screen and triggers the Tap animation. Next hides the front box, shows the next
 * reward and resets the animation, or plays Exit when no rewards remain. Close always plays Exit,
 * and OnExitAnimationEnd hides the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardsScreen : Singleton<RewardsScreen>
{
    public GameObject screen;
    public Animator animator;

    [Space]
    public Button claimButton;
    public Button nextButton;
    public Button closeButton;

    [Space]
    public Transform boxesContainer;
    public RewardsScreenBox originalBox;
    RewardSubScreen currentSubScreen;
    public RewardsScreenAnimatorEvents animatorEvents;

    [Space]
    public MeshFilter meshFilter;
    public MeshRenderer meshRenderer;
    RewardData currentRewardData;

    List<RewardsScreenBox> boxes = new List<RewardsScreenBox>();
    [Space]
    public List<RewardSubScreen> subScreens = new List<RewardSubScreen>();
    /// <summary>
    /// Built in Awake from subScreens and keyed by screenType. Dictionary.Add throws if two sub
    /// screens share a type.
    /// </summary>
    Dictionary<RewardType, RewardSubScreen> subScreensDictionary = new Dictionary<RewardType, RewardSubScreen>();

    MountainData MountainData => MountainSelectorManager.Instance.CurrentMountain.mountainData;
    public TakenRewardsData TakenRewardsData { get => null; }

    public override void Awake()
    {
        base.Awake();
        foreach (var subScreen in subScreens)
            subScreensDictionary.Add(subScreen.screenType, subScreen);

        claimButton.onClick.AddListener(OnClaimButtonPress);
        nextButton.onClick.AddListener(OnNextButtonPress);
        closeButton.onClick.AddListener(OnCloseButtonPress);

        animator = screen.GetComponent<Animator>();
        TakenRewardsData.LoadData();
    }

    void Start()
    {
        if (TakenRewardsData.HasRewards)
            Open();
    }
    public void Open()
    {
        if (!TakenRewardsData.HasRewards)
            return;

        // Boxes from an earlier opening are destroyed first, so reopening does not stack
        // duplicates.
        foreach (var box in boxes)
            Destroy(box.gameObject);
        boxes.Clear();

        // The template box is active only while clones are made. Each clone therefore starts
        // active, and the template is hidden again afterwards.
        originalBox.gameObject.SetActive(true);

        bool jigsawIsOpen = false;

        for (int i = 0; i < TakenRewardsData.TakenRewards.Count; i++)
        {
            var rewardType = TakenRewardsData.TakenRewards[i];

            // Several Jigsaw entries share a single box. For example, taken rewards Jigsaw,
            // Jigsaw, Coins give two boxes.
            if (rewardType == RewardType.Jigsaw)
            {
                if (jigsawIsOpen)
                    continue;

                jigsawIsOpen = true;
            }

            boxes.Add(RewardsScreenBox.Create(originalBox, RewardsAdministrator.GetDataByType(rewardType).icon, boxesContainer));
        }

        originalBox.gameObject.SetActive(false);
        UpdateCurrentRewardData();
        claimButton.interactable = true;
        screen.SetActive(true);
    }

    void UpdateCurrentRewardData()
    {
        // This reads the first taken reward without removing it, so the list must not be empty
        // here. Open and Next both check HasRewards before calling it.
        currentRewardData = RewardsAdministrator.GetDataByType(TakenRewardsData.GetFirstReward());
        meshFilter.mesh = currentRewardData.mesh;
        meshRenderer.material = currentRewardData.material;
    }

    void OnClaimButtonPress()
    {
        // The claimed reward's sub screen, hidden again by Next.
        currentSubScreen = subScreensDictionary[currentRewardData.type];
        // Claim and Next switch each other's interactable state, so the player claims the shown
        // reward before moving on.
        nextButton.interactable = true;
        claimButton.interactable = false;
        animator.SetTrigger("Tap");
    }

    void OnNextButtonPress()
    {
        nextButton.interactable = false;
        if (!TakenRewardsData.HasRewards)
        {
            animator.SetTrigger("Exit");
            return;
        }

        // The front box is hidden and removed from the list, so the next box becomes boxes[0].
        boxes[0].gameObject.SetActive(false);
        boxes.RemoveAt(0);
        UpdateCurrentRewardData();
        animator.SetTrigger("Reset");
        claimButton.interactable = true;
        currentSubScreen.gameObject.SetActive(false);

    }

    void OnCloseButtonPress()
    {
        animator.SetTrigger("Exit");
    }

    public void OnExitAnimationEnd()
    {
        screen.gameObject.SetActive(false);
    }
}
