/*
 * Teaches the mountain restock. Triggering shows an overlay with the restock counter and a hand
 * passed to UIArranger.BringToFront. A fake restock button then opens the restock screen with the
 * step's message. The free restock button finishes the step and restocks the current mountain.
 * Both the fake-button path and OnFinish call UIArranger.Reset on the counter.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class MountainRestockTutorialBlock : TutorialBlockBase
{
	public GameObject screen;

	[Space]
	public GameObject restockCounter;
	public Button fakeRestockButton;

	[Space]
	public GameObject tappyHand;

    [Space]
	public GameObject restockScreen;

	public Button freeRestockButton;

	public TextMeshProUGUI messageText;

    public override void Awake()
	{
        base.Awake();

		fakeRestockButton.onClick.AddListener(OnFakeRestockButtonPress);
		freeRestockButton.onClick.AddListener(OnFreeRestockButtonPress);
	}

    public override void OnTrigger()
    {
        base.OnTrigger();

		screen.SetActive(true);
		
		UIArranger.BringToFront(restockCounter.transform, tappyHand.transform);
    }

    public override void OnFinish()
    {
        base.OnFinish();

		screen.SetActive(false);
		UIArranger.Reset(restockCounter.transform);
    }

	void OnFakeRestockButtonPress()
    {
		fakeRestockButton.gameObject.SetActive(false);
		tappyHand.gameObject.SetActive(false);

		UIArranger.Reset(restockCounter.transform);

		messageText.text = TutorialManager.Blocks[key].message;
		restockScreen.SetActive(true);
    }

	void OnFreeRestockButtonPress()
    {
		screen.SetActive(false);

		FunnelManager.TrySendEvent("Free Restock");

		// The step is finished before the restock itself runs.
		TutorialManager.Finish(key);

		GameManager.CurrentMountainData.Restock();
    }
}
