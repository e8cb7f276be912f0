/*
 * On OK this finishes the step through the base handler, sends a funnel event, then triggers the
 * LevelPlayed step.
 */
using UnityEngine;

public class ClimbTutorialBlock : BasicTutorialBlock
{
    public override void OnOkButtonPress()
    {
        base.OnOkButtonPress();

        FunnelManager.TrySendEvent("Welcome to Flip Flop");

        TutorialManager.Trigger(TutorialKey.LevelPlayed);
    }
}
