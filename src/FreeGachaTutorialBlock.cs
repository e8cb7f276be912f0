/*
 * Shows a full tutorial screen with the step's message while the free-gacha step is active, and
 * hides it on finish. The gacha button only sends a funnel event and does not finish the step
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class FreeGachaTutorialBlock : TutorialBlockBase
{
	public GameObject tutorialScreen;

	public Button gachaButton;

	public TextMeshProUGUI messageText;

    public override void Awake()
	{
		base.Awake();

		gachaButton.onClick.AddListener(OnGachaButtonPress);
    }

	public override void OnTrigger()
    {
        base.OnTrigger();

        messageText.text = TutorialManager.Blocks[key].message;
		tutorialScreen.SetActive(true);
    }

    public override void OnFinish()
    {
        base.OnFinish();

		tutorialScreen.SetActive(false);
    }

	void OnGachaButtonPress()
    {
        FunnelManager.TrySendEvent("Free Gacha Tap");
    }
}
