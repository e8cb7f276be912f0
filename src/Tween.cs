using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The project's tweener. Tweens run on one runner object made on first use and kept across
/// scenes; each frame it advances them on scaled time (Time.deltaTime), or on unscaled time when
/// made with ignoreTimeScale. A tween starts updating on the frame after it is made (or later in
/// the same frame if the runner has not updated yet).
/// </summary>
public class Tween : MonoBehaviour
{
    #region Fields

    private static Tween instance;

    private readonly List<TweenElement> tweens = new List<TweenElement>();
    private readonly List<TweenElement> updating = new List<TweenElement>();

    #endregion

    #region Properties

    private static Tween Instance
    {
        get
        {
            // Made again after the runner is destroyed.
            if (instance == null)
            {
                GameObject runner = new GameObject(nameof(Tween));
                DontDestroyOnLoad(runner);
                instance = runner.AddComponent<Tween>();
            }

            return instance;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Tweens a value from "from" to "to" over duration seconds. A running tween of the same owner
    /// and name is stopped without callbacks and replaced.
    /// </summary>
    public static TweenElement Create(GameObject owner, string name, bool ignoreTimeScale, float from, float to, float duration, Action<TweenElement> onUpdate, Action<TweenElement> onFinish = null)
    {
        return Create(owner, name, ignoreTimeScale, from, to, duration, null, onUpdate, onFinish);
    }

    /// <summary>
    /// Same as Create, with Value shaped by the curve: from + (to - from) * curve(Progress).
    /// </summary>
    public static TweenElement Create(GameObject owner, string name, bool ignoreTimeScale, float from, float to, float duration, AnimationCurve curve, Action<TweenElement> onUpdate, Action<TweenElement> onFinish = null)
    {
        Tween runner = Instance;

        foreach (TweenElement running in runner.tweens)
        {
            if (running.State != TweenState.Stopped && ReferenceEquals(running.Owner, owner) && running.Name == name)
            {
                running.Stop(TweenStopAction.Nothing);
            }
        }

        TweenElement tween = new TweenElement(owner, name, ignoreTimeScale, from, to, duration, curve, onUpdate, onFinish);
        runner.tweens.Add(tween);

        return tween;
    }

    /// <summary>
    /// Calls onFinish once delay seconds have passed.
    /// </summary>
    public static TweenElement Delay(GameObject owner, string name, bool ignoreTimeScale, float delay, Action<TweenElement> onFinish)
    {
        return Create(owner, name, ignoreTimeScale, 0f, 1f, delay, null, null, onFinish);
    }

    #endregion

    #region Private Methods

    private void Update()
    {
        // A copy, as callbacks may create and stop tweens.
        updating.Clear();
        updating.AddRange(tweens);

        foreach (TweenElement tween in updating)
        {
            if (tween.State != TweenState.Running) continue;

            if (tween.OwnerDestroyed)
            {
                tween.Stop(TweenStopAction.Nothing);
                continue;
            }

            tween.Update(tween.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        updating.Clear();
        tweens.RemoveAll(tween => tween.State == TweenState.Stopped);
    }

    #endregion
}
