/*
 * Triggers its own step when the first mountain's restock ends, after re-enabling main-menu
 * interaction. On OK it triggers the Climb step.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using RensaVia.AudioManagement;

public class WelcomeTutorialBlock : BasicTutorialBlock
{
    public override void Awake()
    {
        base.Awake();

        LevelSelectorManager.Instance.mountains[0].onRestockEnd.AddListener(OnMountainRestockEnd);
    }

    public override void OnOkButtonPress()
    {
        base.OnOkButtonPress();

        TutorialManager.Trigger(TutorialKey.Climb);
    }

    void OnMountainRestockEnd()
    {
        MainMenuController.Instance.EnableInteraction();

        TutorialManager.Trigger(key);
    }
}
