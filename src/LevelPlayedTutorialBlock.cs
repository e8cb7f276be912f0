/*
 * Points the player at a level to play. Triggering shows the screen with a hand over the level,
 * and the level-selector confirm screen moves the hint to a confirm hand. The dropdown and
 * collection screens hide the level hand and restore it. Every handler checks that the step is
 * triggered, except the one for opening the confirm screen.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelPlayedTutorialBlock : TutorialBlockBase
{
    public GameObject screen;

    [Space]
    public GameObject levelTappyHand;
    public GameObject confirmTappyHand;

    public override void Awake()
    {
        base.Awake();

        // The confirm-screen events hide the level hand on open and, while this step is triggered,
        // show the confirm hand once its animation ends.
        LevelSelectorManager.Instance.confirmScreen.onScreenOpen.AddListener(OnLevelSelectorConfirmScreenOpen);
        LevelSelectorManager.Instance.confirmScreen.onScreenOpenAnimationEnd.AddListener(OnLevelSelectorConfirmScreenOpenAnimationEnd);

        MainMenuDropdown.Instance.onItemOpen.AddListener(OnMainMenuDropdownItemOpen);
        CollectionScreen.Instance.onScreenClose.AddListener(OnCollectionScreenClose);
    }

    public override void OnTrigger()
    {
        base.OnTrigger();

        screen.gameObject.SetActive(true);
        levelTappyHand.gameObject.SetActive(true);
    }

    void OnLevelSelectorConfirmScreenOpen()
    {
        // Hides the level hand whenever the confirm screen opens, whether or not this step is
        // triggered.
        levelTappyHand.gameObject.SetActive(false);
    }

    void OnLevelSelectorConfirmScreenOpenAnimationEnd()
    {
        if (TutorialManager.Triggered(key))
        {
            confirmTappyHand.gameObject.SetActive(true);
        }
    }

    void OnMainMenuDropdownItemOpen()
    {
        if (TutorialManager.Triggered(key))
        {
            // Works as a pair with OnCollectionScreenClose: an item opened from the dropdown hides
            // the hand, and closing the collection screen shows it again.
            levelTappyHand.gameObject.SetActive(false);
        }
    }

    void OnCollectionScreenClose()
    {
        if (TutorialManager.Triggered(key))
        {
            levelTappyHand.gameObject.SetActive(true);
        }
    }
}
