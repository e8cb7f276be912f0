/*
 * Runs the level selector scene. It stores the chosen mountain index in PlayerPrefs, sets up each
 * mountain at Start, and opens the confirm screen for a picked level. It also handles restock,
 * endless mode and the coin counter. Listeners on the current mountain's data and on
 * CurrencyManager are added in Awake and removed in OnDestroy. Until the Climb tutorial is done,
 * the first mountain's levels are disabled and the mountain is restocked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manager that control the level selection abilities.
/// </summary>
public class LevelSelectorManager : Singleton<LevelSelectorManager>
{
    #region Statics
    public const string CurrentMountainIndexKey = "CurrentMountainIndex";
    #endregion

    #region Fields
    public RestockButton restockButton;
    public Button endlessButton;
    [CustomHeader("Counters")]
    public Button hackButton;
    public GameObject coinsCounterContainer;
    public TextMeshProUGUI coinCounterText;
    [CustomHeader("Mountains")]
    public Transform mountainsContainer;
    public LevelSelectorMountain[] mountains;
    [Space]
    public LevelSelectorConfirmScreen confirmScreen;
    public RewardsRestockScreen restockScreen;
    private bool interactable;
    #endregion

    #region Properties
    public int CurrentMountainIndex
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so a first run uses the first
        // mountain.
        get => PlayerPrefs.GetInt(CurrentMountainIndexKey);
        set => PlayerPrefs.SetInt(CurrentMountainIndexKey, value);
    }
    public LevelSelectorMountain CurrentMountain
    {
        get => mountains[CurrentMountainIndex];
        set
        {
            // Stores the mountain's array position; a mountain not in the array gives -1.
            CurrentMountainIndex = Array.IndexOf(mountains, value);
        }
    }
    public LevelSelectorElement SelectedLevel { get; private set; }
    #endregion

    #region Methods
    #region Monobehaviour
    public override void Awake()
    {
        base.Awake();

        restockButton.button.onClick.AddListener(OnRestockButtonPress);
        endlessButton.onClick.AddListener(OnEndlessButtonPress);
        // Only the current mountain's data is listened to. Switching mountains later doesn't move
        // these listeners.
        CurrentMountain.MountainData.onRestock.AddListener(OnMountainRestock);
        CurrentMountain.MountainData.onRestockTimerStart.AddListener(OnMountainRestockTimerStart);
        CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);
    }

    private void Start()
    {
        if (!TutorialManager.Finished(TutorialKey.LevelPlayed))
        {
            coinsCounterContainer.SetActive(false);
            restockButton.gameObject.SetActive(false);
        }

        // Sets the restock button from the timer state, whatever the tutorial branch above did.
        restockButton.gameObject.SetActive(CurrentMountain.MountainData.RestockTimerStarted);

        foreach (LevelSelectorMountain mountain in mountains)
        {
            // The flag is true only for the current mountain.
            mountain.Initialize(mountain == CurrentMountain);
        }
        
        // The restock tutorial triggers once every reward of the first mountain has been taken.
        if (MountainsAdministrator.MountainsData[0].AllRewardsTaked)
        {
            TutorialManager.Trigger(TutorialKey.MountainRestock, null, null);
        }

        if (!TutorialManager.Finished(TutorialKey.Climb))
        {
            // Every level of the first mountain is made non-interactable before its data restocks.
            for (int i = 0; i < mountains[0].levels.Length; i++)
            {
                LevelSelectorElement level = mountains[0].levels[i];
                level.SetInteractableState(false);
            }
            MountainsAdministrator.MountainsData[0].Restock();
        }
    }
    
    /// <summary>
    /// CurrencyManager's event and the mountain data outlive this scene object, so the listeners
    /// are removed here.
    /// </summary>
    private void OnDestroy()
    {
        CurrentMountain.MountainData.onRestock.RemoveListener(OnMountainRestock);
        CurrentMountain.MountainData.onRestockTimerStart.RemoveListener(OnMountainRestockTimerStart);
        CurrencyManager.onCoinCountChange.RemoveListener(OnCoinCountChange);
    }
    #endregion

    #region Editor Only
    [ContextMenu("Setup Mountains")]
    public void SetupMountains()
    {
        // Includes inactive children, in hierarchy order.
        mountains = mountainsContainer.GetComponentsInChildren<LevelSelectorMountain>(true);

        // Data setting sorted by inspector and by data order
        var data = MountainsAdministrator.MountainsData;
        // Pairs data and mountains by index, so mountains needs at least as many entries as the
        // data list.
        for (int i = 0; i < data.Count; i++)
        {
            mountains[i].Setup(data[i]);
        }
    }
    #endregion

    public void SetInteractableState(bool state)
    {
        interactable = state;
    }

    public void SelectLevel(LevelSelectorElement level)
    {
        // Must be set before Open, because the confirm screen reads SelectedLevel while filling
        // its data.
        SelectedLevel = level;
        confirmScreen.Open();
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);
    }

    private void OnMountainRestock()
    {
        restockButton.Disable();
    }

    private void OnMountainRestockTimerStart()
    {
        restockButton.SetActive(true);
    }

    private void OnRestockButtonPress()
    {
        // When a restock isn't allowed yet, the restock screen opens instead.
        if (!CurrentMountain.MountainData.CanRestock)
        {
            restockScreen.Open(true);
            return;
        }

        CurrentMountain.MountainData.Restock();
    }

    private void OnEndlessButtonPress()
    {
        GameManager.LoadEndlessLevel(CharacterSelectorManager.Instance.CurrentCharacter.characterData);
    }

    private void OnCoinCountChange(int newCoinCount)
    {
        coinCounterText.text = newCoinCount.ToString();
    }
    #endregion
}
