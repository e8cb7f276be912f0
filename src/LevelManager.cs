/*
 * Singleton that owns level state and announces it through UnityEvents for start, fail, continue,
 * completion, progress and coin count. Awake builds the level: in endless mode with the endless
 * generator, otherwise with the normal generator, where it also ties progress updates to each
 * finished flip. It then announces the current coin total. The state methods set their flag and
 * invoke the matching event, and fail and continue also change the music volume. Coins are counted
 * when picked up, and a separate UI event fires only after the coin has flown to the HUD icon.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelManager : Singleton<LevelManager>
{
    public GameObject coinPrefab;

    public bool LevelStart { get; private set; }
    [HideInInspector]
    public UnityEvent onLevelStart = new UnityEvent();

    public bool LevelFail { get; private set; }
    [HideInInspector]
    public UnityEvent onLevelFail = new UnityEvent();

    [HideInInspector]
    public UnityEvent onLevelContinue = new UnityEvent();

    public bool LevelComplete { get; private set; }
    [HideInInspector]
    public UnityEvent onLevelComplete = new UnityEvent();

    public float LevelProgress { get; private set; }
    [HideInInspector]
    public UnityEventT<float> onLevelProgressChange = new UnityEventT<float>();

    [HideInInspector]
    public UnityEventT<int> onCoinCountChange = new UnityEventT<int>();
    [HideInInspector]
    public UnityEventT<int> onCoinCountChangeOnUI = new UnityEventT<int>();

    public Tombstone lastTombstone;
    public Tombstone tombstonePrefab;

    public override void Awake()
    {
        base.Awake();
        // In endless mode progress is not tied to flips, so only the initial 0 from Start is
        // announced unless something else calls UpdateLevelProgress.
        if (GameManager.GameMode == GameMode.Endless)
        {
            EndlessLevelGenerator.GenerateLevel();
        }
        else
        {
            LevelGenerator.GenerateLevel();

            CharacterBase.Character.onFlipEnd.AddListener(UpdateLevelProgress);
        }
        // Both coin events fire with the current total, so listeners start from the right count.
        onCoinCountChange.Invoke(CurrencyManager.CoinCount);
        onCoinCountChangeOnUI.Invoke(CurrencyManager.CoinCount);
    }

    private void Start()
    {
        onLevelProgressChange.Invoke(0);

        MusicManager.Instance.PlayMusic(MusicType.Level);
    }

    public void StartLevel()
    {
        LevelStart = true;

        onLevelStart.Invoke();
    }

    public void FailLevel()
    {
        // Music volume goes to 0 on fail and back to 1 on continue.
        MusicManager.Instance.SetVolume(0f, 1);
        LevelFail = true;

        onLevelFail.Invoke();
    }

    public void AppearTombstone(Vector3 position)
    {
        lastTombstone = Instantiate(tombstonePrefab, position, Quaternion.identity);
        // Only the newest tombstone is kept; an earlier one is no longer referenced here.
        lastTombstone.Appear();
    }

    public void ContinueLevel()
    {
        MusicManager.Instance.SetVolume(1f, 0.5f);
        // Continue clears only LevelFail; LevelStart and LevelComplete are left as they are.
        LevelFail = false;

        onLevelContinue.Invoke();
    }

    public void UpdateLevelProgress()
    {
        // The value is the character's y position minus the spawn floor index, divided by the
        // playable length, with the numerator cast to float first. For example, y 15, spawn 5 and
        // length 40 give 0.25. The result is not clamped to 0..1.
        LevelProgress = (float)(CharacterBase.Character.PositionInLevel.y - LevelGenerationData.SpawnFloorIndex) / GameManager.LoadedLevelData.GenerationData.PlayableLenght;

        onLevelProgressChange.Invoke(LevelProgress);
    }

    public void CompleteLevel()
    {
        LevelComplete = true;

        onLevelComplete.Invoke();
    }

    public void PickupCoin(Transform coin)
    {
        CurrencyManager.CoinCount++;
        onCoinCountChange.Invoke(CurrencyManager.CoinCount);
        // The coin flies to the first child of the HUD coin icon at half scale and tilted 70
        // degrees about X. AddCoinToUI runs when it arrives, so the on-screen number lags behind
        // CoinCount.
        TransformLerper.MoveToCanvas(coin, LevelGUIController.Instance.coinIcon.GetChild(0), Quaternion.Euler(70, 0, 0), coin.localScale / 2, AddCoinToUI);
    }

    private void AddCoinToUI()
    {
        // The pickup sound plays when the coin reaches the HUD, not when it is counted.
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.CoinPickup);
        onCoinCountChangeOnUI.Invoke(CurrencyManager.CoinCount);
    }

    public void InstantiateCoin(Vector3 position)
    {
        // In the tutorial level its own counter takes the coin, and shows on the first one.
        if (LevelTutorialManager.Instance != null) { LevelTutorialManager.Instance.InstantiateCoin(position); return; }

        // Outside the tutorial, each spawned coin is collected at once rather than left in the
        // level.
        GameObject coin = Instantiate(coinPrefab, position, Quaternion.identity);

        PickupCoin(coin.transform);
    }
}
