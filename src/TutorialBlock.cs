/*
 * Describes one tutorial step and keeps its progress as two flags in ExtendedPlayerPrefs, keyed by
 * the step's key, for example "Climb_Triggered". A step moves from untriggered to triggered to
 * finished. A prerequisite step named in blockFinishedForTrigger must be finished first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class TutorialBlock
{
    public TutorialKey key;
	public TutorialKey blockFinishedForTrigger;

    public string message;

    public bool CanTrigger
    {
        get
        {
            // A step left triggered but unfinished by an earlier run stays blocked here until it
            // is finished.
            if (Triggered || Finished) return false;
            if (blockFinishedForTrigger != TutorialKey.None && !TutorialManager.Finished(blockFinishedForTrigger)) return false;

            return true;
        }
    }

	public bool Triggered { get { return ExtendedPlayerPrefs.GetBool(string.Format("{0}_Triggered", key)); } set { ExtendedPlayerPrefs.SetBool(string.Format("{0}_Triggered", key), value); } }
	public bool CanFinish { get { return Triggered && !Finished; } }
    public bool Finished { get { return ExtendedPlayerPrefs.GetBool(string.Format("{0}_Finished", key)); } set { ExtendedPlayerPrefs.SetBool(string.Format("{0}_Finished", key), value); } }

	public bool Trigger(Action onTrigger = null, Action onFinish = null)
	{
        if (!CanTrigger) return false;

		Triggered = true;

        if (onTrigger != null)
			onTrigger();

		this.onTrigger.Invoke();

		// The finish callback is held only in memory, unlike the two stored flags.
		onFinishAction = onFinish;

		return true;
	}

	public bool Finish()
	{
		if (!CanFinish) return false;

		Triggered = false;
		Finished = true;

		onFinish.Invoke();

		if (onFinishAction != null) onFinishAction();

		return true;
	}

	public bool ForceFinish()
	{
        // Unlike Finish, this does not require the step to have been triggered.
        if (Finished) return false;

		Triggered = false;
		Finished = true;

		onFinish.Invoke();

		if (onFinishAction != null) onFinishAction();

		return true;
	}

	Action onFinishAction;

	[HideInInspector] public UnityEvent onTrigger = new UnityEvent();
	[HideInInspector] public UnityEvent onFinish = new UnityEvent();
}
