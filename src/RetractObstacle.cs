/*
 * Obstacle that loops between appear and disappear animations on timers from its settings. Start
 * snaps the Animator to the end of the disappear state and waits initialDelay. Appear and
 * Disappear then run as coroutines that start each other, each playing its state at a speed that
 * stretches the clip over executionDuration. The Force methods stop the loop and play one state
 * without continuing. Setup, run from the editor, records the state names and clip lengths into
 * the settings.
 */
using RensaVia.AudioManagement;
using System.Collections;
using UnityEngine;

public class RetractObstacle : MonoBehaviour
{
    public RetractObstacleSettings settings;

    private Coroutine behaviourCoroutine;
    private Coroutine appearCoroutine;
    private Coroutine disappearCoroutine;

    private Animator animator;

    public virtual void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public virtual void Start()
    {
        // Normalized time 1 starts the object in its fully retracted pose before the first appear.
        animator.Play(settings.disappear.StateName, 0, 1);
        behaviourCoroutine = StartCoroutine(StartBehaviour());
    }

    private IEnumerator StartBehaviour()
    {
        yield return new WaitForSeconds(settings.initialDelay);

        // The first appear skips executionDelay; later appears, started from Disappear, wait for
        // it.
        appearCoroutine = StartCoroutine(Appear(false));
    }

    private IEnumerator Appear(bool applyDelay, bool autoNext = true)
    {
        if (applyDelay)
        {
            yield return new WaitForSeconds(settings.appear.executionDelay);
        }
        // For example, a 0.5 s clip with executionDuration 2 plays at speed 0.25, so it finishes
        // just as the wait ends.
        animator.speed = settings.appear.ExecutionSpeed;
        animator.Play(settings.appear.StateName);

        yield return new WaitForSeconds(settings.appear.executionDuration);
        animator.speed = 1;

        if (autoNext)
        {
            // Each phase starts the next and stores it, so the fields hold the latest link for the
            // Force methods to stop.
            disappearCoroutine = StartCoroutine(Disappear(true));
        }
    }

    private IEnumerator Disappear(bool applyDelay, bool autoNext = true)
    {
        if (applyDelay)
        {
            yield return new WaitForSeconds(settings.disappear.executionDelay);
        }
        animator.speed = settings.disappear.ExecutionSpeed;
        animator.Play(settings.disappear.StateName);

        yield return new WaitForSeconds(settings.disappear.executionDuration);
        animator.speed = 1;

        if (autoNext)
        {
            appearCoroutine = StartCoroutine(Appear(true));
        }
    }

    public void ForceAppearAndStop()
    {
        if (behaviourCoroutine != null)
        {
            StopCoroutine(behaviourCoroutine);
        }
        if (appearCoroutine != null)
        {
            StopCoroutine(appearCoroutine);
        }
        if (disappearCoroutine != null)
        {
            StopCoroutine(disappearCoroutine);
        }

        // The initial delay and both loop coroutines are stopped first, so the forced state is not
        // overwritten by the next cycle.
        StartCoroutine(Appear(false, false));
    }

    public void ForceDisappearAndStop()
    {
        if (behaviourCoroutine != null)
        {
            StopCoroutine(behaviourCoroutine);
        }
        if (appearCoroutine != null)
        {
            StopCoroutine(appearCoroutine);
        }
        if (disappearCoroutine != null)
        {
            StopCoroutine(disappearCoroutine);
        }

        // The forced coroutine is not stored, so a later Force call does not stop it.
        StartCoroutine(Disappear(false, false));
    }

    [ContextMenu("Setup")]
    public void Setup()
    {
        // The animator field is filled only in Awake, which does not run for context-menu calls in
        // edit mode, so the component is fetched here.
        AnimationClip[] clips = GetComponent<Animator>().runtimeAnimatorController.animationClips;

        foreach (AnimationClip clip in clips)
        {
            if (clip.name.Contains("Appear"))
            {
                settings.appear.Setup("Appear", clip.length);
            }
            // Contains is case-sensitive, so a clip named Disappear does not match Appear; each
            // settings block keeps the length of the last clip that matches it.
            if (clip.name.Contains("Disappear"))
            {
                settings.disappear.Setup("Disappear", clip.length);
            }
        }
    }
}
