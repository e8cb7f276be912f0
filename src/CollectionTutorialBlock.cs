/*
 * Leads the player from the main-menu dropdown into the collection: triggering shows the first
 * hint, opening the dropdown swaps to a second hint, opening an item shows the collection message,
 * and OK finishes the step. The dropdown handlers are subscribed from Awake on, so each one first
 * checks that this step is triggered.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using TMPro;

using RensaVia.AudioManagement;

public class CollectionTutorialBlock : TutorialBlockBase
{
    public GameObject screen;

    [Space]
    public GameObject dropdownMenuStep;
    public GameObject dropdownMenuOpenStep;

    [Space]
    public GameObject collectionTutorial;
    public TextMeshProUGUI messageText;
    public Button okButton;

    public override void Awake()
    {
        base.Awake();

        okButton.onClick.AddListener(OnOkButtonPress);

        MainMenuDropdown.Instance.onOpen.AddListener(OnDropdownMenuOpen);
        MainMenuDropdown.Instance.onItemOpen.AddListener(OnDropdownMenuItemOpen);

        CollectionScreen.Instance.onScreenClose.AddListener(OnCollectionScreenClose);
    }

    void Start()
    {
        messageText.text = TutorialManager.Blocks[key].message;
    }

    public override void OnTrigger()
    {
        base.OnTrigger();

        // Makes the second level of the first mountain non-interactable as the step starts.
        LevelSelectorManager.Instance.mountains[0].levels[1].SetInteractableState(false);
        screen.SetActive(true);

        dropdownMenuStep.gameObject.SetActive(true);
    }

    void OnDropdownMenuOpen()
    {
        if (!TutorialManager.Blocks[key].Triggered) return;

        // The close button stays disabled until an item is opened, so the dropdown cannot be
        // dismissed in the middle of the step.
        MainMenuDropdown.Instance.closeButton.interactable = false;

        dropdownMenuStep.SetActive(false);
        dropdownMenuOpenStep.SetActive(true);
    }

    void OnDropdownMenuItemOpen()
    {
        if (!TutorialManager.Blocks[key].Triggered) return;

        MainMenuDropdown.Instance.closeButton.interactable = true;

        dropdownMenuOpenStep.SetActive(false);
        collectionTutorial.SetActive(true);
    }

    void OnOkButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(ACollectionType.ButtonPress);
        
        collectionTutorial.gameObject.SetActive(false);
        // Hides the dropdown's menu button along with the hint, then finishes the step through
        // TutorialManager.
        MainMenuDropdown.Instance.menuButton.gameObject.SetActive(false);
        
        TutorialManager.Finish(key);
    }

    void OnCollectionScreenClose()
    {
    }
}
