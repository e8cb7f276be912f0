/*
 * Shows a tutorial step's message and extra objects when the step triggers, and hides those
 * objects when it finishes. Pressing OK finishes the step, and subclasses override that handler to
 * chain further steps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using TMPro;

public class BasicTutorialBlock : TutorialBlockBase
{
    public TextMeshProUGUI messageText;
    public Button okButton;
    public GameObject[] objectsToShow;

    public override void Awake()
    {
        base.Awake();

        if (okButton != null) okButton.onClick.AddListener(OnOkButtonPress);
    }

    public override void OnTrigger()
    {
        base.OnTrigger();

        // The text is the message of the block entry stored under this component's key.
        messageText.text = TutorialManager.Blocks[key].message;
        foreach (GameObject obj in objectsToShow) obj.SetActive(true);
    }

    public override void OnFinish()
    {
        base.OnFinish();

        foreach (GameObject obj in objectsToShow) obj.SetActive(false);
    }
    
    public virtual void OnOkButtonPress()
    {
        Hyper.AudioManager.PlaySoundFromCollection(RensaVia.AudioManagement.ACollectionType.ButtonPress);

        TutorialManager.Blocks[key].Finish();
    }
}
