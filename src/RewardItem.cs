/*
 * Gatherable reward whose pickup takes the reward from RewardsManager, completes the level, then
 * destroys the object.
 */
using UnityEngine;

public class RewardItem : Gatherable
{
    public override void Pickup()
    {
        DoPickup();
    }

    public virtual void DoPickup()
    {
        RewardsManager.Instance.TakeReward();
        LevelManager.Instance.CompleteLevel();

        base.Pickup();
    }
}
