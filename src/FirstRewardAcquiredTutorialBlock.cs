/*
 * On OK this also force-finishes the TutorialLevelCompleted step, even if that step was never
 * triggered.
 */
using UnityEngine;

public class FirstRewardAcquiredTutorialBlock : BasicTutorialBlock
{
	public override void OnOkButtonPress()
	{
        base.OnOkButtonPress();

        TutorialManager.Blocks[TutorialKey.TutorialLevelCompleted].ForceFinish();
    }
}
