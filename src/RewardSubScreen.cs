/*
 * Base for the panels shown inside a reward screen. Each panel carries the reward type used to
 * pick it, a title and a share flag. Subclasses override Open to grant and display their reward,
 * and override the two virtual hooks to react to the screen's animation-end events. Initialize
 * links a panel to a RewardScreen and subscribes both hooks.
 */
using UnityEngine;

public class RewardSubScreen : MonoBehaviour
{
    #region Variables

    public RewardType screenType;
    public string tittle;
    public bool canShare;

    RewardScreen rewardScreen;
    Animator animator;

    #endregion Variables

    #region Methods

    public virtual void Awake()
    {
        rewardScreen = GetComponentInParent<RewardScreen>();
        rewardScreen.onRewardEnterAnimationEnd.AddListener(OnRewardEnterAnimationEnd);
    }
    public void Initialize(RewardScreen rewardScreen)
    {
        this.rewardScreen = rewardScreen;
        rewardScreen.onRewardOpenAnimationEnd.AddListener(OnRewardOpenAnimationEnd);
        rewardScreen.onRewardEnterAnimationEnd.AddListener(OnRewardEnterAnimationEnd);
    }

    public virtual void Open()
    {
        // The Animator is fetched lazily on the first Open.
        if (animator == null)
            animator = GetComponent<Animator>();

        gameObject.SetActive(true);
    }

    public virtual void OnRewardOpenAnimationEnd()
    {

    }

    public virtual void OnRewardEnterAnimationEnd()
    {
    }
    #endregion Methods
}
