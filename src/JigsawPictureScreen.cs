/*
 * Persistent singleton screen that shows the current mountain's jigsaw pictures one page at a
 * time. Awake drops duplicate instances, keeps the first across scene loads, wires the close,
 * home, share and page-change handlers, and fills the share texts. Start sizes the page selector
 * to the number of picture data entries. Open and OpenFromRewardScreen both show the screen and
 * open the selected picture; they differ in whether the close button and page selector can be
 * used. Closing plays the Exit animation, and OnExitAnimationEnd then hides the picture and the
 * screen.
 */
using RensaVia.AudioManagement;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JigsawPictureScreen : Singleton<JigsawPictureScreen>
{
    public GameObject screen;
    private Animator animator;

    public PageSelector pageSelector;
    public Button closeButton;
    private CanvasGroup closeButtonCanvasGroup;
    public Button homeButton;

    [Space]
    public Button shareButton;
    public ShareScreenshootSettings screenshootShareSettings;
    [Space]
    public JigsawPicture[] pictures;

    public static bool AvaliableToOpen => TutorialManager.Finished(TutorialKey.Climb);
    private MountainData MountainData => GameManager.CurrentMountainData;
    /// <summary>
    /// pictures and PicturesData share the selector's page index, so both need at least as many
    /// entries as the selector has pages.
    /// </summary>
    public JigsawPicture CurrentPicture => pictures[pageSelector.CurrentSelected];
    public List<JigsawPictureData> PicturesData => MountainData.jigsawPicturesData;

    public override void Awake()
    {
        // A second copy destroys itself and returns before adding any listeners, so the buttons
        // are wired only on the kept instance.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Passing the component keeps its whole game object alive across scene loads.
        DontDestroyOnLoad(this);

        animator = screen.GetComponent<Animator>();

        closeButtonCanvasGroup = closeButton.GetComponent<CanvasGroup>();

        closeButton.onClick.AddListener(OnCloseButtonPress);
        homeButton.onClick.AddListener(OnHomeButtonPress);
        shareButton.onClick.AddListener(OnShareButtonPress);

        pageSelector.onSelectionChange.AddListener(OnPageSelectorChange);

        // Share texts are copied from the jigsaw reward data once, in Awake.
        screenshootShareSettings.shareTexts = RewardsAdministrator.GetDataByType(RewardType.Jigsaw).screenshootShareTexts.ToArray();
    }

    private void Start()
    {
        pageSelector.Initialize(PicturesData.Count);
    }

    [ContextMenu("Setup")]
    public void Setup()
    {
        // Includes inactive children, so hidden pictures are collected too; the order they are
        // found in decides which picture each page index maps to.
        pictures = GetComponentsInChildren<JigsawPicture>(true);

        foreach (JigsawPicture picture in pictures)
        {
            picture.Setup();
        }
    }

    public void OpenFromRewardScreen(int pictureDataIndex)
    {
        // From the reward screen the close button is invisible and not interactive and the page
        // selector is off, which leaves the home button as the exit.
        closeButtonCanvasGroup.interactable = false;
        closeButtonCanvasGroup.alpha = 0;

        pageSelector.SetSelection(pictureDataIndex);
        pageSelector.gameObject.SetActive(false);

        homeButton.gameObject.SetActive(true);
        screen.SetActive(true);
        // The second argument is null here, whereas page changes pass
        // pageSelector.EndSelectionChange.
        CurrentPicture.Open(PicturesData[pageSelector.CurrentSelected], null);
    }

    public void Open()
    {
        closeButtonCanvasGroup.interactable = true;
        closeButtonCanvasGroup.alpha = 1;

        pageSelector.gameObject.SetActive(true);
        homeButton.gameObject.SetActive(false);

        screen.SetActive(true);
        CurrentPicture.Open(PicturesData[pageSelector.CurrentSelected], null);
    }

    private void OnCloseButtonPress()
    {
        CurrentPicture.Close();

        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.CloseButtonPress);
        animator.SetTrigger("Exit");
    }

    private void OnHomeButtonPress()
    {
        // The funnel event is sent only once the welcome tutorial is finished, and it names the
        // loaded level and the mountain's restock count.
        if (TutorialManager.Finished(TutorialKey.Welcome))
        {
            FunnelManager.TrySendLevelEvent(string.Format("{0} RestockTimes {1}", GameManager.LoadedLevelData.dataName, GameManager.CurrentMountainData.RestockTimes));
        }

        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.CloseButtonPress);
        // This path plays the close sound here and again inside OnCloseButtonPress.
        OnCloseButtonPress();
    }

    private void OnShareButtonPress()
    {
        screenshootShareSettings.TakeFullScreenshoot();
    }

    private void OnPageSelectorChange(int previousSelected, int currentSelected)
    {
        // The previous picture closes before the new one opens, and the selector's
        // EndSelectionChange is handed to the new picture.
        pictures[previousSelected].Close();
        pictures[currentSelected].Open(PicturesData[currentSelected], pageSelector.EndSelectionChange);
    }

    public void OnEnterAnimationEnd()
    {

    }

    public void OnExitAnimationEnd()
    {
        // CurrentPicture is an array element, so this check only guards against an empty slot.
        if (CurrentPicture != null)
        {
            CurrentPicture.gameObject.SetActive(false);
        }

        // Runs after the Exit animation, so the screen stays visible until that animation has
        // finished.
        screen.SetActive(false);
    }
}
