/*
 * Offers a restock for the mountain LevelSelectorManager currently holds. Open chooses the offer:
 * while the restock tutorial is triggered, only the free button shows and the close button is
 * hidden; otherwise the paid coin button shows. The paid path checks and deducts coins before
 * restocking. The free path finishes the tutorial first, and both paths close the screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using RensaVia.AudioManagement;

public class RewardsRestockScreen : MonoBehaviour
{
    public Button closeButton;
    [Space]
    public Button coinsRestockButton;
    public Button freeRestockButton;

    public TextMeshProUGUI restockPriceText;
    
    private MountainData MountainData
    {
        get
        {
            // The mountain is resolved on each access, so it follows a change of current mountain.
            return LevelSelectorManager.Instance.CurrentMountain.MountainData;
        }
    }

    private void Awake()
    {
        closeButton.onClick.AddListener(OnCloseButtonPress);
        coinsRestockButton.onClick.AddListener(OnCoinsRestockButtonPress);
        freeRestockButton.onClick.AddListener(OnFreeRestockButtonPress);
    }
    private void Start()
    {
        // The price text is set once here, from the mountain that is current at Start.
        restockPriceText.text = MountainData.RestockPrice.ToString();
    }
    public void Open(bool showCloseButton = true)
    {
        if (TutorialManager.Triggered(TutorialKey.MountainRestock))
        {
            coinsRestockButton.gameObject.SetActive(false);
            freeRestockButton.gameObject.SetActive(true);

            // During the tutorial the free restock is the only way out, whatever the caller
            // passed.
            showCloseButton = false;
        }
        else
        {
            coinsRestockButton.gameObject.SetActive(true);
            freeRestockButton.gameObject.SetActive(false);
        }

        closeButton.gameObject.SetActive(showCloseButton);
        gameObject.SetActive(true);
    }

    private void OnCloseButtonPress()
    {
        gameObject.SetActive(false);
    }

    private void OnCoinsRestockButtonPress()
    {
        // An unaffordable press does nothing and the screen stays open, for example 40 coins
        // against a price of 50.
        if (CurrencyManager.CoinCount < MountainData.RestockPrice)
            return;

        CurrencyManager.CoinCount -= MountainData.RestockPrice;
        MountainData.Restock();

        OnCloseButtonPress();
    }    
    private void OnFreeRestockButtonPress()
    {
        // The free restock is the restock tutorial's: its step finishes first, so restock
        // listeners see it done.
        TutorialManager.Finish(TutorialKey.MountainRestock);
        MountainData.Restock();

        OnCloseButtonPress();
    }
}
