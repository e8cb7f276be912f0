/*
 * Picks how the player may continue: free until the continue tutorial is finished, then
 * alternating between ad and coins based on the last offer kept in PlayerPrefs. If the preferred
 * option is unavailable, the other one is used, and None if neither is possible.
 */
using UnityEngine;

static public class ContinueManager
{
    const string LastContinueOfferTypeKey = "LastContinueOfferTypeKey";
    public const int ContinuePrice = 25;
    static public ContinueType LastContinueOfferType
    {
        get => (ContinueType)PlayerPrefs.GetInt(LastContinueOfferTypeKey);
        set { PlayerPrefs.SetInt(LastContinueOfferTypeKey, (int)value); }
    }
    static public ContinueType GetContinueType()
    {
        if (!TutorialManager.Finished(TutorialKey.Continue))
        {
            return ContinueType.Free;
        }
        ContinueType continueType = ContinueType.None;
        // If the last offer was Coins, an ad is tried first; if no ad is ready and the player has
        // at least 25 coins, Coins is offered again.
        if (LastContinueOfferType == ContinueType.Coins)
            continueType = ContinueType.Ad;
        else
            continueType = ContinueType.Coins;
        if (continueType == ContinueType.Ad)
        {
            if (CanBeAd())
            {
                continueType = ContinueType.Ad;
            }
            else if (CanBeCoins())
            {
                continueType = ContinueType.Coins;
            }
            else continueType = ContinueType.None;
        }
        else if (continueType == ContinueType.Coins)
        {
            if (CanBeCoins())
            {
                continueType = ContinueType.Coins;
            }
            else if (CanBeAd())
            {
                continueType = ContinueType.Ad;
            }
            else continueType = ContinueType.None;
        }
        // None is stored as well, so the next call tries Coins first. A Free result returns early
        // and is never stored.
        LastContinueOfferType = continueType;
        return continueType;
    }
    static bool CanBeAd()
    {
        return Hyper.Ads.IsAdAvaible();
    }
    static bool CanBeCoins()
    {
        // Having exactly the price is enough.
        return CurrencyManager.CoinCount >= ContinuePrice;
    }
}
