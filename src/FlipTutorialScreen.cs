/*
 * Tutorial screen that counts the character's finished flips while it is active. It sends an intro
 * funnel event on the first counted flip, then plays its exit animation and raises onFinish once
 * the count reaches tapsForHide.
 */
using UnityEngine;
using UnityEngine.Events;

public class FlipTutorialScreen : Singleton<FlipTutorialScreen>
{
    public int tapsForHide;
    private int currentTaps;

    private Animator animator;

    [HideInInspector]
    public UnityEvent onFinish = new UnityEvent();

    public override void Awake()
    {
        base.Awake();

        animator = GetComponent<Animator>();

        CharacterBase.Character.onFlipEnd.AddListener(OnCharacterFlipEnd);
    }

    private void OnCharacterFlipEnd()
    {
        // Flips that end while the screen is inactive are not counted.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (currentTaps == 0)
        {
            FunnelManager.TrySendEvent("Intro Level Start");
        }

        currentTaps++;

        // Because the test is >=, every later flip while the object stays active triggers Exit and
        // onFinish again.
        if (currentTaps >= tapsForHide)
        {
            animator.SetTrigger("Exit");
            onFinish.Invoke();
        }
    }
}
