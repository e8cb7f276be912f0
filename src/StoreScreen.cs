/*
 * Base for store pages. Open activates the page and Close sets the Exit trigger, and each stores a
 * callback that the matching animation-end method, reached by name, runs later. Each call replaces
 * the stored callback, so only the latest one runs.
 */
using System;
using UnityEngine;

public class StoreScreen : MonoBehaviour
{
    StoreManager controller;
    protected StoreManager Manager
    {
        get
        {
            if (controller == null) controller = StoreManager.Instance;
            return controller;
        }
    }

    public string screenName;
    public StoreScreenType screenType;

    protected Animator animator;

    Action onOpenAnimationEnd;
    Action onCloseAnimationEnd;

    public virtual void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        // Evaluates the Animator once as soon as the page is enabled, ahead of its regular update.
        animator.Update(Time.deltaTime);
    }

    public virtual void Open(Action onEnd = null)
    {
        onOpenAnimationEnd = onEnd;
        gameObject.SetActive(true);
    }

    public virtual void Close(Action onEnd = null)
    {
        animator.SetTrigger("Exit");
        onCloseAnimationEnd = onEnd;
    }

    void OnEnterAnimationEnd()
    {
        if (onOpenAnimationEnd != null) onOpenAnimationEnd();
    }

    void OnExitAnimationEnd()
    {
        // The page is deactivated before the callback runs, so a callback that opens another page
        // finds this one already hidden.
        gameObject.SetActive(false);

        if (onCloseAnimationEnd != null) onCloseAnimationEnd();
    }
}
