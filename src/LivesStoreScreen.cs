/*
 * A store page that shows the player's total lives, sells a fixed number of lives for coins, and
 * sells unlimited lives as an in-app purchase. The lives label follows LivesManager's change event
 * and is also refreshed each time Open runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

using TMPro;

using RensaVia.CentrilizedManager;

public class LivesStoreScreen : StoreScreen
{
    public TextMeshProUGUI totalLivesText;

    [Space]
    public Button livesForCoinsButton;
    public TextMeshProUGUI livesForCoinsPriceText;
    public TextMeshProUGUI livesObtainedForCoinsText;

    [Space]
    public Button infiniteLivesButton;

    public override void Awake()
    {
        base.Awake();

        LivesManager.onTotalLivesChange.AddListener(OnTotalLivesChange);

        livesForCoinsButton.onClick.AddListener(OnLivesForCoinsButtonPress);
        infiniteLivesButton.onClick.AddListener(OnInfiniteLivesButtonPress);
    }

    void Start()
    {
        livesForCoinsPriceText.text = LivesManager.LivesForCoinsPrice.ToString();
        // The price and amount are read once, at Start.
        livesObtainedForCoinsText.text = "x" + LivesManager.LivesObtainedForCoins.ToString();
    }

    void OnDestroy()
    {
        LivesManager.onTotalLivesChange.RemoveListener(OnTotalLivesChange);
    }

    public override void Open(System.Action onEnd = null)
    {
        base.Open(onEnd);

        OnTotalLivesChange(LivesManager.TotalLives);

        // The unlimited-lives button is hidden once that option is owned, and nothing in this
        // class shows it again.
        if (LivesManager.InfiniteLives) infiniteLivesButton.gameObject.SetActive(false);

        gameObject.SetActive(true);
    }

    void OnTotalLivesChange(int newValue)
    {
        totalLivesText.text = newValue.ToString();
    }

    void OnLivesForCoinsButtonPress()
    {
        // Example: a price of 10 with 25 coins leaves 15 coins and adds LivesObtainedForCoins
        // lives, while 9 coins changes nothing.
        if (CurrencyManager.CoinCount >= LivesManager.LivesForCoinsPrice)
        {
            CurrencyManager.CoinCount -= LivesManager.LivesForCoinsPrice;
            LivesManager.TotalLives += LivesManager.LivesObtainedForCoins;

            // The in-level lives display is refreshed only when a LivesController exists.
            if (LivesController.Instance != null) LivesController.Instance.UpdateTotalLivesOnUI();
        }
    }

    void OnInfiniteLivesButtonPress()
    {
        // A paid purchase grants unlimited lives and closes the store.
        Hyper.IAP.PurchaseProduct(
            IAP_Product.coinpack4,
            (result) =>
            {
                // A false result changes nothing.
                if (!result) return;
                LivesManager.InfiniteLives = true;
                Manager.Close();
            });
    }
}
