/*
 * Reward item that runs the normal reward pickup, then spawns a random number of coins at its own
 * position.
 */
using UnityEngine;

public class CoinsBagRewardItem : RewardItem
{
    public Range coinCountRange;

    public override void Pickup()
    {
        base.Pickup();

        int coinCount = coinCountRange.GetRandomValue();

        for (int i = 0; i < coinCount; i++)
        {
            LevelManager.Instance.InstantiateCoin(transform.position);
        }
    }
}
