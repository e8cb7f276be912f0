/*
 * Holds the coin store's buttons and gives a video-ad callback that adds coinsForWatchAd coins.
 * AvaliableToOpen returns false in every case.
 */
using UnityEngine;
using UnityEngine.UI;

using RensaVia.CentrilizedManager;

public class IAPStoreScreen : Singleton<IAPStoreScreen>
{
    public static bool AvaliableToOpen { get { return false; } }

    [Space]
    public int coinsForWatchAd;

    public Button freeCoinsButton;

    [Space]
    public IAPStoreCoinPackItem smallCoinsPackButton;
    public IAPStoreCoinPackItem bigCoinsPackButton;
    public IAPStoreCoinPackItem hugeCoinsPackButton;

    public override void Awake()
    {
        base.Awake();

        freeCoinsButton.onClick.AddListener(OnFreeCoinsButtonPress);
    }

    void OnFreeCoinsButtonPress()
    {
        // Nothing happens when no ad is available, and the coins are added only inside the
        // callback given to ShowVideoAd.
        if (Hyper.Ads.IsAdAvaible()) Hyper.Ads.ShowVideoAd(() => CurrencyManager.CoinCount += coinsForWatchAd);
    }
}
