/*
 * Runs a character gacha screen and the button that opens it. Opening shows the screen. Closing
 * triggers its Exit animation and hides the screen only when the animator events report that
 * animation's end. Unlock and retry play a sound, reposition the showcased model and trigger the
 * matching animation. Coin changes refresh the counter text and set the button's Ready state and
 * price tag against unlockPrice.
 */
using Hyper;
using RensaVia.AudioManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GachaManagerOld : Singleton<GachaManagerOld> {

    public GameObject screen;
    private GachaScreenAnimatorEvents screenAnimatorEvents;
    private Animator screenAnimator;

    public int unlockPrice;
    public Button gachaButton;
    private Animator gachaButtonAnimator;
    public GameObject gachaButtonPrice;

    public TextMeshProUGUI coinCounterText;

    public Button closeButton;
    public Button unlockButton;
    public GameObject freeUnlockButton;
    public Button retryButton;
    public Transform unlockedCharacterModelObject;
    private MeshFilter modelMeshFilter;
    private MeshRenderer modelMeshRenderer;
    public Button shareButton;
    public ShareScreenshootSettings screenshootShareSettings;

    public static bool Avaliable {
        get {
            foreach (CharacterData character in CharactersDataAdministrator.CharactersData) {
                if (!character.defaultUnlocked) {
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Reads the price through the singleton, so a live instance is needed.
    /// </summary>
    public static int UnlockPrice { get { return Instance.unlockPrice; } }

    /// <summary>
    /// The screen object must carry both GachaScreenAnimatorEvents and an Animator, and the gacha
    /// button an Animator on itself or a parent, or the lookups below leave nulls.
    /// </summary>
    public override void Awake () {
        base.Awake();
        screenAnimatorEvents = screen.GetComponent<GachaScreenAnimatorEvents>(); 
        screenAnimator = screen.GetComponent<Animator>(); 
        gachaButtonAnimator = gachaButton.GetComponentInParent<Animator>();
        screenAnimatorEvents.onExitAnimationEnd.AddListener(OnCloseAnimationEnd);
        AddGachaTutorialMainMenuEvent();
        gachaButton.onClick.AddListener(OpenScreen);
        closeButton.onClick.AddListener(CloseScreen);
        unlockButton.onClick.AddListener(OnUnlockButtonPress);
        retryButton.onClick.AddListener(OnRetryButtonPressed);
        shareButton.onClick.AddListener(OnShareButtonPress);
        modelMeshFilter = unlockedCharacterModelObject.GetComponent<MeshFilter>();
        modelMeshRenderer = unlockedCharacterModelObject.GetComponent<MeshRenderer>();
        CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);
    }

    void Start () {
    }

    void OnDestroy () { 
        CurrencyManager.onCoinCountChange.RemoveListener(OnCoinCountChange);
    }

    private void AddGachaTutorialMainMenuEvent () {        
    }

    public void OpenScreen () {
        AudioManager.PlaySoundFromCollection(ACollectionType.ButtonPress);
        screen.SetActive(true);
    }

    public void CloseScreen () {
        AudioManager.PlaySoundFromCollection(ACollectionType.CloseButtonPress);
        screenAnimator.SetTrigger("Exit");
    }

    /// <summary>
    /// Besides hiding the screen, ends the "GachaTutorial" main menu event and hides the free
    /// unlock button.
    /// </summary>
    private void OnCloseAnimationEnd () {
        screen.SetActive(false);
        freeUnlockButton.gameObject.SetActive(false);
        MainMenuController.Instance.EndEvent("GachaTutorial");
    }

    private void OnCoinCountChange(int newCointCount)
    {
        coinCounterText.text = newCointCount.ToString();
        // Both lines use the same threshold: with a price of 100, 99 coins leave the button not
        // ready with the price hidden, and 100 coins make it ready and show the price.
        gachaButtonAnimator.SetBool("Ready", newCointCount >= unlockPrice);
        gachaButtonPrice.SetActive(newCointCount >= unlockPrice);
    }

    private void OnUnlockButtonPress () {
        AudioManager.PlaySoundFromCollection(ACollectionType.GachaStart);
        UnlockRandomCharacter();
        screenAnimator.SetTrigger("Activate");
    }

    /// <summary>
    /// Unlike the unlock button handler, retry checks the coin count itself and does nothing below
    /// the price.
    /// </summary>
    private void OnRetryButtonPressed () {
        if (CurrencyManager.CoinCount < unlockPrice) {
            return;
        }
        AudioManager.PlaySoundFromCollection(ACollectionType.GachaStart);
        UnlockRandomCharacter();
        screenAnimator.SetTrigger("Retry");
    }

    public void UnlockRandomCharacter () {
        // Zeroing the local position first keeps the bounds below from including an offset applied
        // by an earlier call.
        unlockedCharacterModelObject.transform.localPosition = Vector3.zero;
        float maxHeight = unlockedCharacterModelObject.parent.InverseTransformPoint(Vector3.up * modelMeshRenderer.bounds.max.y).y;
        float centerHeight = unlockedCharacterModelObject.parent.InverseTransformPoint(Vector3.up * modelMeshRenderer.bounds.center.y).y;
        float minHeight = unlockedCharacterModelObject.parent.InverseTransformPoint(Vector3.up * modelMeshRenderer.bounds.min.y).y;
        // The offset is −(max − centre) + |min| in parent space; bounds with min −0.5, centre 0.5
        // and max 1.5 give −1 + 0.5 = −0.5.
        unlockedCharacterModelObject.transform.localPosition = Vector3.up * (-(maxHeight - centerHeight) + Mathf.Abs(minHeight));

        if (!Avaliable) {
            gachaButton.gameObject.SetActive(false);
        }
        // Retry is hidden when nothing is available or the remaining coins cannot pay another
        // unlock.
        if (!Avaliable || CurrencyManager.CoinCount < unlockPrice) {
            retryButton.gameObject.SetActive(false);
        }
    }

    private void OnShareButtonPress () {
        screenshootShareSettings.TakeRectScreenshoot();
    }
}
