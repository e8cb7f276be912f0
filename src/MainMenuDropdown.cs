/*
 * Runs the main menu's dropdown. The menu button opens the panel and shows only the entries whose
 * screens report themselves available, each with its own unlock badge. Closing hides the close
 * button, restores the main badge and starts the "Exit" animation; OnCloseAnimationEnd then
 * deactivates the panel and raises onCloseEnd. Picking an entry opens its screen, raises
 * onItemOpen, plays a sound and closes the dropdown.
 */
using Hyper;
using RensaVia.AudioManagement;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainMenuDropdown : Singleton<MainMenuDropdown>
{
    public GameObject menu;
    private Animator animator;
    [Space]
    public GameObject notificationIcon;
    public Button menuButton;
    public Button closeButton;
    [Space]
    public GameObject collectionNotificationIcon;
    public Button collectionButton;
    [Space]
    public Button picturesButton;
    [Space]
    public GameObject characterCollectionNotificationIcon;
    public Button characterCollectionButton;
    public Button iapButton;
    public Button settingsButton;

    [HideInInspector]
    public UnityEvent onOpen = new UnityEvent();
    [HideInInspector]
    public UnityEvent onCloseEnd = new UnityEvent();
    [HideInInspector]
    public UnityEvent onItemOpen = new UnityEvent();

    public override void Awake()
    {
        base.Awake();

        // The animator is on the menu panel, not on this object; Close triggers its "Exit".
        animator = menu.GetComponent<Animator>();

        menuButton.onClick.AddListener(OnMenuButtonPress);
        closeButton.onClick.AddListener(OnCloseButtonPress);
        collectionButton.onClick.AddListener(OnCollectionButtonPress);
        picturesButton.onClick.AddListener(OnPicturesButtonPress);
        characterCollectionButton.onClick.AddListener(OnCharacterCollectionButtonPress);
        iapButton.onClick.AddListener(OnIAPButtonPress);
        settingsButton.onClick.AddListener(OnSettingsButtonPress);
    }
    private void Start()
    {
        // The main badge shows while a collection item or a character is recently unlocked.
        notificationIcon.gameObject.SetActive(CollectionScreen.ItemRencentlyUnlocked || CharactersCollectionScreen.CharacterRencentlyUnlocked);
    }

    private void OnMenuButtonPress()
    {
        Open();

        AudioManager.PlaySoundFromCollection(ACollectionType.ButtonPress);
    }
    private void Open()
    {
        // The main badge is hidden while the menu is open, and Close sets it again from the same
        // flags.
        notificationIcon.gameObject.SetActive(false);

        collectionButton.gameObject.SetActive(CollectionScreen.AvaliableToOpen);
        collectionNotificationIcon.gameObject.SetActive(CollectionScreen.ItemRencentlyUnlocked);
        picturesButton.gameObject.SetActive(JigsawPictureScreen.AvaliableToOpen);
        characterCollectionButton.gameObject.SetActive(CharactersCollectionScreen.AvaliableToOpen);
        characterCollectionNotificationIcon.gameObject.SetActive(CharactersCollectionScreen.CharacterRencentlyUnlocked);
        // The IAP and settings entries are hidden on every open; their handlers only close the
        // menu.
        iapButton.gameObject.SetActive(false);
        settingsButton.gameObject.SetActive(false);

        menu.SetActive(true);
        closeButton.gameObject.SetActive(true);

        onOpen.Invoke();
    }

    private void OnCloseButtonPress()
    {
        Close();

        AudioManager.PlaySoundFromCollection(ACollectionType.CloseButtonPress);
    }
    public void Close()
    {
        closeButton.gameObject.SetActive(false);
        notificationIcon.gameObject.SetActive(CollectionScreen.ItemRencentlyUnlocked || CharactersCollectionScreen.CharacterRencentlyUnlocked);

        // The panel stays active until OnCloseAnimationEnd runs; this call only starts the exit
        // animation.
        animator.SetTrigger("Exit");
    }
    public void OnCloseAnimationEnd()
    {
        // onCloseEnd fires only after the panel has been deactivated.
        menu.SetActive(false);
        onCloseEnd.Invoke();
    }


    private void OnCollectionButtonPress()
    {
        // The screen opens before onItemOpen fires and before the dropdown closes.
        CollectionScreen.Instance.Open();

        OnButtonPress();
    }
    private void OnPicturesButtonPress()
    {
        JigsawPictureScreen.Instance.Open();

        OnButtonPress();
    }
    private void OnCharacterCollectionButtonPress()
    {
        CharactersCollectionScreen.Instance.Open();

        OnButtonPress();
    }

    private void OnSettingsButtonPress()
    {
        OnButtonPress();
    }
    private void OnIAPButtonPress()
    {
        OnButtonPress();
    }

    private void OnButtonPress()
    {
        onItemOpen.Invoke();

        AudioManager.PlaySoundFromCollection(ACollectionType.ButtonPress);

        Close();
    }
}
