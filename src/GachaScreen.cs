/*
 * Drives the character gacha screen. Opening activates the animated root, and the unlock and retry
 * buttons each unlock a random character and set the Activate trigger. Closing sets Exit, and the
 * root is deactivated once OnExitAnimationEnd runs. A coin label follows CurrencyManager through
 * its change event. Awake must run before either unlock handler because it caches the model's
 * MeshFilter and MeshRenderer, which UnlockRandomCharacter writes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaScreen : Singleton<GachaScreen>
{
    public Animator screenAnimator;

    [Space]
    public TMPro.TextMeshProUGUI coinsCounterText;
    public Button closeButton;

    [Space]
    public Button unlockButton;
    public TMPro.TextMeshProUGUI unlockButtonPriceText;

    public GameObject freeUnlockButton;

    [Space]
    public Button retryButton;
    public TMPro.TextMeshProUGUI retryButtonPriceText;


    [Space]
    public Transform characterModelObject;
    MeshFilter characterModelMeshFilter;
    MeshRenderer characterModelMeshRenderer;

    [Space]
    public Button gachaShortcutButton;
    public TMPro.TextMeshProUGUI gachaShortcutPriceText;

    [Space]
    public Button shareButton;
    public ShareScreenshootSettings screenshootShareSettings;

    public override void Awake()
    {
        base.Awake();

        unlockButton.onClick.AddListener(OnUnlockButtonPress);
        retryButton.onClick.AddListener(OnRetryButtonPress);
        closeButton.onClick.AddListener(OnCloseButtonPress);
        gachaShortcutButton.onClick.AddListener(Open);
        shareButton.onClick.AddListener(OnShareButtonPress);

        // characterModelObject must carry both components, since the unlock code uses only these
        // cached references.
        characterModelMeshFilter = characterModelObject.GetComponent<MeshFilter>();
        characterModelMeshRenderer = characterModelObject.GetComponent<MeshRenderer>();

        // Subscribed in Awake and removed in OnDestroy, so the counter follows every coin change for
        // this object's lifetime.
        CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);
    }

    void OnDestroy()
    {
        CurrencyManager.onCoinCountChange.RemoveListener(OnCoinCountChange);
    }

    void Start()
    {
        // Fills the label with the count held at start, before any change event arrives.
        OnCoinCountChange(CurrencyManager.CoinCount);
    }

    public void Open()
    {
        screenAnimator.gameObject.SetActive(true);
    }

    void OnUnlockButtonPress()
    {
        // When nothing is left to unlock the press is ignored: no sound, no unlock and no
        // animation.
        if (!CharactersDataAdministrator.HasUnlockeableCharacters) return;

        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.GachaStart);

        UnlockRandomCharacter();
        // The animator trigger is set only after the new mesh and texture are in place.
        screenAnimator.SetTrigger("Activate");
    }

    void OnRetryButtonPress()
    {
        if (!CharactersDataAdministrator.HasUnlockeableCharacters) return;

        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.GachaStart);
        
        UnlockRandomCharacter();
        screenAnimator.SetTrigger("Activate");
    }

    /// <summary>
    /// Unlocks a random locked character and shows its mesh and texture, then re-centres the model
    /// vertically in its parent, measured from a zero local position so earlier offsets don't
    /// build up.
    /// </summary>
    public void UnlockRandomCharacter()
    {
        var characterData = CharactersDataAdministrator.UnlockRandomCharacter();
        characterModelMeshFilter.mesh = characterData.mesh;
        // Renderer.material gives this renderer its own material instance, so the texture change
        // does not touch the shared material asset.
        characterModelMeshRenderer.material.mainTexture = characterData.texture;

        characterModelObject.transform.localPosition = Vector3.zero;

        // The bounds are read after the reset, so they reflect the new mesh at the zero position.
        Bounds bounds = characterModelMeshRenderer.bounds;

        // Only the Y of each world point is used.
        float top = characterModelObject.parent.InverseTransformPoint(Vector3.up * bounds.max.y).y;
        float pivot = characterModelObject.parent.InverseTransformPoint(Vector3.up * bounds.center.y).y;
        float bottom = characterModelObject.parent.InverseTransformPoint(Vector3.up * bounds.min.y).y;

        // Example: top 2, pivot 1, bottom -1 gives -(2 - 1) + 1 = 0.
        characterModelObject.transform.localPosition = Vector3.up * (-(top - pivot) + Mathf.Abs(bottom));
    }

    void OnShareButtonPress()
    {
        screenshootShareSettings.TakeRectScreenshoot();
    }

    void OnCloseButtonPress()
    {
        closeButton.gameObject.SetActive(true);
        freeUnlockButton.SetActive(false);

        screenAnimator.SetTrigger("Exit");
    }

    /// <summary>
    /// Deactivates the animator's object, which Open activates again. It has no caller in this file
    /// and is reached by name, as an animation event would be.
    /// </summary>
    public void OnExitAnimationEnd()
    {
        screenAnimator.gameObject.SetActive(false);
    }

    void OnCoinCountChange(int newCoinCount)
    {
        coinsCounterText.text = newCoinCount.ToString();
    }
}
