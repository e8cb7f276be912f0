/*
 * Confirmation panel for the level chosen in LevelSelectorManager. Open fills in the level's face
 * and reward icons, shows the panel and raises onScreenOpen. Climb loads the level with the
 * current character. Close plays "Exit" and deactivates the panel when that animation ends. The
 * climb button is shown only while the selected character is unlocked, and it updates live on
 * selection changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen to preview the level data.
/// </summary>
public class LevelSelectorConfirmScreen : MonoBehaviour
{
    [CustomHeader("Interaction Buttons")]
    public Button closeButton;
    public Button climbButton;
    [CustomHeader("Rewards")]
    public Image levelFaceImage;
    public Image levelRewardImage;
    private Animator animator;
    
    [HideInInspector]
    public UnityEngine.Events.UnityEvent onScreenOpen = new UnityEngine.Events.UnityEvent();
    [HideInInspector]
    public UnityEngine.Events.UnityEvent onScreenOpenAnimationEnd = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// Reads the manager every time, so it always reflects the latest SelectLevel call.
    /// </summary>
    private LevelSelectorElement SelectedLevel => LevelSelectorManager.Instance.SelectedLevel;

    private void Awake()
    {
        animator = GetComponent<Animator>();

        closeButton.onClick.AddListener(OnCloseButtonPress);
        climbButton.onClick.AddListener(OnClimbButtonPress);
        CharacterSelectorManager.Instance.scroll.onElementSelectionChange.AddListener(OnCharacterSelectionChange);
    }

    public void Open()
    {
        // Before the first level is played, the close button is hidden. Nothing in this class
        // shows it again.
        if (!TutorialManager.Finished(TutorialKey.LevelPlayed))
        {
            closeButton.gameObject.SetActive(false);
        }

        // Data is filled in before activation so the first visible frame shows the right level.
        UpdateLevelInformation();
        gameObject.SetActive(true);
        onScreenOpen.Invoke();
    }

    private void OnOpenAnimationEnd()
    {
        onScreenOpenAnimationEnd.Invoke();
    }

    private void UpdateLevelInformation()
    {
        LevelSelectorElement selectedLevel = LevelSelectorManager.Instance.SelectedLevel;
        levelFaceImage.sprite = selectedLevel.LevelData.mountainFaceSprite;
        climbButton.gameObject.SetActive(!CharacterSelectorManager.Instance.CurrentCharacter.characterData.Lock);

        // Without a reward, the reward image is hidden rather than left with an old sprite.
        if (selectedLevel.LevelData.Reward.HasReward)
        {
            levelRewardImage.gameObject.SetActive(true);
            levelRewardImage.sprite = selectedLevel.LevelData.Reward.RewardData.icon;
        }
        else
        {
            levelRewardImage.gameObject.SetActive(false);
        }
    }

    private void OnCloseButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.CloseButtonPress);
        animator.SetTrigger("Exit");
    }

    private void OnCloseAnimationEnd()
    {
        gameObject.SetActive(false);
    }

    private void OnClimbButtonPress()
    {
        // The LevelPlayed tutorial is marked finished before the level loads, so later Opens keep
        // the close button.
        TutorialManager.Blocks[TutorialKey.LevelPlayed].Finish();

        GameManager.LoadLevel(SelectedLevel.LevelData, CharacterSelectorManager.Instance.CurrentCharacter.characterData);
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.PlayButtonPress);
    }

    private void OnGachaButtonPress()
    {
        GachaScreen.Instance.Open();
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.PlayButtonPress);
    }

    private void OnCharacterSelectionChange(CharacterSelectorElement lastCharacter, CharacterSelectorElement currentCharacter)
    {
        // Keeps the climb button in step with the lock state while the panel is open.
        climbButton.gameObject.SetActive(!currentCharacter.characterData.Lock);
    }
}
