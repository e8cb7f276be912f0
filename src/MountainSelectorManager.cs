/*
 * Wires the mountain selector screen. Climb opens the confirm screen, the hack button adds 50
 * coins, and the coin text follows CurrencyManager's change event. The listener is added in Awake
 * and removed in OnDestroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MountainSelectorManager : Singleton<MountainSelectorManager>
{
    public Button restockButton;
    public Button climbButton;
    [Space]
    public TextMeshProUGUI coinsCounterText;
    public Button hackButton;

    [Space]
    public LevelSelectorConfirmScreen confirmScreen;
    public RewardsRestockScreen restockScreen;


    public MountainSelectorElement CurrentMountain;
    
    public override void Awake()
    {
        base.Awake();

        restockButton.onClick.AddListener(OnRestockButtonPress);
        climbButton.onClick.AddListener(OnClimbButtonPress);
        hackButton.onClick.AddListener(() =>
        {
            // Each press adds 50 coins through the CoinCount setter.
            CurrencyManager.CoinCount += 50;
        });

        // The text is set only when this event fires, not at startup.
        CurrencyManager.onCoinCountChange.AddListener(OnCoinCountChange);
    }

    private void OnDestroy()
    {
        CurrencyManager.onCoinCountChange.RemoveListener(OnCoinCountChange);
    }

    private void OnRestockButtonPress()
    {
    }
    private void OnClimbButtonPress()
    {
        confirmScreen.Open();
    }

    

    private void OnCoinCountChange(int newCoinCount)
    {
        coinsCounterText.text = newCoinCount.ToString();
    }
}
