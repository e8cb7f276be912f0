/*
 * Animates a cover down or up and calls back when the animation ends. Each public call stores its
 * callback and sets the animator trigger, and the matching private end method runs the stored
 * callback.
 */
using System;
using UnityEngine;

public class Hole : MonoBehaviour
{
    private Animator animator;

    private Action onCoverDownAnimationEnd;
    private Action onCoverUpAnimationEnd;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void DownCover(Action onCoverDownAnimationEnd)
    {
        this.onCoverDownAnimationEnd = onCoverDownAnimationEnd;
        animator.SetTrigger("Down");
    }

    private void OnCoverDownAnimationEnd()
    {
        // Runs the callback from the latest DownCover call; invoking it before any DownCover call
        // throws, because the delegate is null.
        onCoverDownAnimationEnd();
    }

    public void UpCover(Action onCoverUpAnimationEnd)
    {
        this.onCoverUpAnimationEnd = onCoverUpAnimationEnd;
        animator.SetTrigger("Up");
    }

    private void OnCoverUpAnimationEnd()
    {
        onCoverUpAnimationEnd();
    }
}
