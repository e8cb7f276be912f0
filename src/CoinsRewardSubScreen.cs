/*
 * Reward panel that, when opened, shows "+10" and adds CoinCountForReward, which is 10, to
 * CurrencyManager.CoinCount.
 */
using TMPro;
using UnityEngine;

public class CoinsRewardSubScreen : RewardSubScreen
{
    public const int CoinCountForReward = 10;

    [Space]
    public TextMeshProUGUI coinCountText;
    public override void Open()
    {
        base.Open();
        coinCountText.text = string.Format("+{0}", CoinCountForReward);
        CurrencyManager.CoinCount += CoinCountForReward;
    }
}
