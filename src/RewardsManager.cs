/*
 * Scene controller for the loaded level's reward. Outside Endless mode, Awake prepares the
 * mountain face with the level's reward. TakeReward plays the gacha sound, starts the face
 * animation and marks the reward as taken in saved prefs, and the reward screen opens when the
 * animation ends.
 */
using UnityEngine;

public class RewardsManager : Singleton<RewardsManager>
{
    #region Variables

    public MountainFace mountainFace;
    public RewardScreen rewardScreen;

    private RuntimeRewardData RewardData => GameManager.LoadedLevelData.Reward;

    #endregion Variables

    #region Methods

    public override void Awake()
    {
        base.Awake();

        if (GameManager.GameMode == GameMode.Endless)
        {
            // In Endless mode the object is disabled and the mountain face is never initialized.
            gameObject.SetActive(false);
            return;
        }

        mountainFace.Initialize(RewardData);
    }

    public void TakeReward()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.GachaAnimation);
        mountainFace.StartAnimation(OnMountainFaceAnimationEnd);
        // The taken flag is saved right away, before the animation finishes.
        GameManager.LoadedLevelData.Reward.Taked = true;
    }

    void OnMountainFaceAnimationEnd()
    {
        rewardScreen.Open(RewardData);
    }
    #endregion Methods
}
