/*
 * Drives the game-over panel. Open reframes the camera, picks the one continue option
 * ContinueManager allows, then shows the panel, after the Continue tutorial if that tutorial can
 * trigger. When the enter animation ends, the level progress bar fills, and its end trigger picks
 * the button layout. A continue press plays the "Retry" animation. Its end resumes the level
 * through LevelManager, clears the slider and hides the panel. Retry and back leave through
 * GameManager instead.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen that will be enabled when the character get a trap (game over).
/// </summary>
public class GameOverScreen : MonoBehaviour
{
    public Slider levelProgressSlider;
    public Image levelProgressRewardImage;
    [Space]
    public GameObject continueButtonsContainer;
    public Button continueCoinsButton;
    public Button continueAdButton;
    public Button continueFreeButton;
    /// <summary>
    /// Set in SetContinueButtonState and read again when the progress tween ends to pick the button
    /// layout.
    /// </summary>
    private ContinueType continueType;
    [Space]
    public Button retryButton;
    public Button backButton;
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();

        // Each lambda fixes the type of its button, so one handler serves all three continue
        // buttons.
        continueCoinsButton.onClick.AddListener(() => OnContinueButtonPress(ContinueType.Coins));
        continueAdButton.onClick.AddListener(() => OnContinueButtonPress(ContinueType.Ad));
        continueFreeButton.onClick.AddListener(() => OnContinueButtonPress(ContinueType.Free));
        retryButton.onClick.AddListener(OnRetryButtonPress);
        backButton.onClick.AddListener(OnBackButtonPress);
    }

    public void Open()
    {
        CameraController cameraController = CameraController.Instance;

        // Loosens camera framing while the panel is up: edge confining off, heavier damping, and
        // the framing point set at 0.655 of screen height.
        cameraController.Confiner.m_ConfineScreenEdges = false;
        cameraController.Confiner.m_Damping = 4;
        cameraController.FramingTransposer.m_YDamping = 1;
        cameraController.FramingTransposer.m_ScreenY = 0.655f;

        // Endless mode has no loaded level, so the reward icon is only set in normal mode.
        if (GameManager.GameMode == GameMode.Normal)
            levelProgressRewardImage.sprite = GameManager.LoadedLevelData.Reward.RewardData.icon;

        // Runs before activation, so the panel never shows with stale continue buttons.
        SetContinueButtonState();

        if (TutorialManager.CanTrigger(TutorialKey.Continue))
        {
            // When the tutorial runs, activation waits for its completion callback.
            TutorialManager.Trigger(TutorialKey.Continue, null, () =>
            {
                gameObject.SetActive(true);
            });
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reached by name rather than from code in this class. It starts the progress fill once the
    /// panel's enter animation is done.
    /// </summary>
    private void OnEnterAnimationEnd()
    {
        ShowLevelProgress();
    }

    private void SetContinueButtonState()
    {
        // All three are hidden first so that at most one, the allowed type, is left visible.
        continueCoinsButton.gameObject.SetActive(false);
        continueAdButton.gameObject.SetActive(false);
        continueFreeButton.gameObject.SetActive(false);

        continueType = ContinueManager.GetContinueType();
        if (continueType == ContinueType.None)
        {
            // With no continue allowed, the whole container is hidden and no button is enabled.
            continueButtonsContainer.gameObject.SetActive(false);
            return;
        }
        else if (!continueButtonsContainer.activeSelf)
        {
            continueButtonsContainer.gameObject.SetActive(true);
        }

        switch (continueType)
        {
            case ContinueType.Coins:
                continueCoinsButton.gameObject.SetActive(true);
                break;

            case ContinueType.Ad:
                continueAdButton.gameObject.SetActive(true);
                break;

            case ContinueType.Free:
                continueFreeButton.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Free falls through the switch to the shared trigger and sound.
    /// </summary>
    private void OnContinueButtonPress(ContinueType buttonType)
    {
        switch (buttonType)
        {
            case ContinueType.Coins:
                // Deducts ContinuePrice coins with no balance check here. The Coins option is only
                // shown when ContinueManager returns that type.
                CurrencyManager.CoinCount -= ContinueManager.ContinuePrice;
                break;

            case ContinueType.Ad:
                // The Ad case returns early, so the Retry trigger waits for the ad callback and no
                // button sound plays.
                Hyper.Ads.ShowVideoAd(() => {
                    animator.SetTrigger("Retry");
                });
                return;
        }

        animator.SetTrigger("Retry");
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
    }

    /// <summary>
    /// Reached by name; resumes play after the retry animation. The slider goes back to 0 so the
    /// next opening fills from empty.
    /// </summary>
    private void OnRetryAnimationEnd()
    {
        animator.SetTrigger("Retry");
        LevelManager.Instance.ContinueLevel();
        levelProgressSlider.value = 0;

        gameObject.SetActive(false);
    }

    private void OnRetryButtonPress()
    {
        GameManager.RestartLevel();
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
    }

    private void OnBackButtonPress()
    {
        GameManager.LoadMainMenu();
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
    }

    private void ShowLevelProgress()
    {
        Tween.Create(gameObject, "GameOverLevelProgress", false, 0f, 1f, 0.5f, startTween =>
        {
            // Fills from 0 to the current level progress. For example, progress 0.6 at tween
            // progress 0.5 gives a slider value of 0.3.
            levelProgressSlider.value = Mathf.Lerp(0f, LevelManager.Instance.LevelProgress, startTween.Progress);
        }, endTween =>
        {
            // The layout trigger depends on the continue type stored during Open.
            animator.SetTrigger(continueType != ContinueType.None ? "ButtonsWithContinue" : "ButtonsWithoutContinue");
        });
    }
}
