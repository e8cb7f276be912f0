/*
 * Runs the tutorial level. It starts the coin count at zero, hides the tap hint after enough
 * flips, and flies picked-up coins to the UI counter. On level completion it records the tutorial
 * as done and loads the main menu. Both done flags are stored through ExtendedPlayerPrefs under
 * the two key constants.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using TMPro;

public class LevelTutorialManager : Singleton<LevelTutorialManager>
{
	public const string TutorialDoneKey = "TutorialDone";
    public static bool TutorialDone 
	{ 
		get { return ExtendedPlayerPrefs.GetBool(TutorialDoneKey); } 
		set 
		{ 
			ExtendedPlayerPrefs.SetBool(TutorialDoneKey, value);

			// Setting true also sets TutorialJustDone, while setting false leaves it as it is.
			if (value) TutorialJustDone = true; 
		} 
	}

	public const string TutorialJustDoneKey = "TutorialJustDone";
	public static bool TutorialJustDone { get { return ExtendedPlayerPrefs.GetBool(TutorialJustDoneKey); } set { ExtendedPlayerPrefs.SetBool(TutorialJustDoneKey, value); } }

	[CustomHeader("Taps")]
    public int tapsForHideUI;

    int currentTaps;
	public Animator phoneTapAnimator;
	public Animator mudPhoneTapAnimator;

	[CustomHeader("Coins")]
	public Animator coinsCounterAnimator;
	public TextMeshProUGUI coinsCounterText;
    public Transform coinUIIcon;

    bool coinsCounterShowed;

    public override void Awake()
    {
        base.Awake();

        LevelManager.Instance.onLevelComplete.AddListener(OnLevelComplete);
		CharacterBase.Character.onFlipEnd.AddListener(OnFlipEnd);

		CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);
    }

    void OnDestroy()
    {
		CurrencyManager.onCoinCountChange.RemoveListener(OnCoinCountChange);
    }

    void Start()
    {
        // The tutorial level zeroes the shared coin count, then fills the label directly.
        CurrencyManager.CoinCount = 0;
		OnCoinCountChange(CurrencyManager.CoinCount);
    }

    void OnLevelComplete()
    {
        TutorialDone = true;

		VignetteEffect.Instance.LerpFromCurrent(0f, 0.7f);
        // Loads the MainMenu scene from the callback of a delayed tween on this object.
        Tween.Delay(gameObject, "TutorialComplete", false, 1f, (tween) => SceneManager.LoadScene("MainMenu"));
    }

    void OnFlipEnd()
	{
		currentTaps++;

		// With >= every flip from the threshold on sends Exit again; for example, tapsForHideUI 3
		// fires it on the third flip and on each later one.
		if (currentTaps >= tapsForHideUI)
		{
			phoneTapAnimator.SetTrigger("Exit");
		}
	}

	public void OnCoinCountChange(int newCoinCount)
	{
		coinsCounterText.text = newCoinCount.ToString();
	}

	public void PickupCoin(Transform coin)
    {
		// The counter animates in on the first pickup only.
		if (!coinsCounterShowed)
		{
			coinsCounterShowed = true;
			
			coinsCounterAnimator.SetTrigger("Enter");
		}

		Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.CoinPickup);

		// AddCoin is handed to the lerper as its callback, so the count rises through that call
		// rather than here; the coin moves toward the UI icon at half its scale.
		TransformLerper.MoveToCanvas(coin, coinUIIcon, Quaternion.Euler(70f, 0f, 0f), coin.localScale / 2f, AddCoin);
    }

	public void InstantiateCoin(Vector3 position)
    {
        GameObject coin = Instantiate(LevelManager.Instance.coinPrefab, position, Quaternion.identity);
        PickupCoin(coin.transform);
    }

	void AddCoin()
    {
		CurrencyManager.CoinCount++;
    }
}
