/*
 * Reward panel that unlocks a random jigsaw picture when opened. Once the reward open animation
 * ends, it opens the jigsaw picture screen on that picture after a 0.3 second delay. It also
 * listens to that screen's home button to load the main menu.
 */
using UnityEngine;

public class JigsawRewardSubScreen : RewardSubScreen
{
    #region Variables

    MountainData MountainData => GameManager.CurrentMountainData;

    /// <summary>
    /// Open sets this and the delayed tween reads it, so Open must run before the open animation
    /// ends.
    /// </summary>
    int pictureDataIndexOfUnlockedJigsaw;

    #endregion Variables

    #region Methods

    public override void Awake()
    {
        base.Awake();

        JigsawPictureScreen.Instance.homeButton.onClick.AddListener(OnJigsawPictureScreenHomeButtonPress);
    }

    /// <summary>
    /// The picture screen outlives this scene object, so the listener is removed here.
    /// </summary>
    void OnDestroy()
    {
        JigsawPictureScreen.Instance.homeButton.onClick.RemoveListener(OnJigsawPictureScreenHomeButtonPress);
    }

    public override void Open()
    {
        base.Open();

        MountainData.UnlockRandomJigsaw(out pictureDataIndexOfUnlockedJigsaw);
    }

    public override void OnRewardOpenAnimationEnd()
    {
        // The open-animation event reaches every sub screen registered on the reward screen, so
        // only the active one acts.
        if (!gameObject.activeSelf)
            return;

        Tween.Delay(gameObject, "JigsawOpen", false, 0.3f, startTween => JigsawPictureScreen.Instance.OpenFromRewardScreen(pictureDataIndexOfUnlockedJigsaw));
    }

    void OnJigsawPictureScreenHomeButtonPress()
    {
        GameManager.LoadMainMenu();
    }
    #endregion Methods
}
