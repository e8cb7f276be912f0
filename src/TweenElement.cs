using System;
using UnityEngine;

/// <summary>
/// One running tween, made by Tween.Create or Tween.Delay and advanced by Tween each frame.
/// Value goes from the start value to the end value; the callbacks get this element.
/// </summary>
public class TweenElement
{
    #region Fields

    private readonly float from;
    private readonly float to;
    private readonly float duration;
    private readonly AnimationCurve curve;
    private readonly Action<TweenElement> onUpdate;
    private readonly Action<TweenElement> onFinish;
    private readonly bool hasOwner;

    private float elapsedTime;
    private float startValue;
    // Sum of the deltas handed out so far, added in the same float steps a caller adds them.
    private float deltaSum;

    #endregion

    #region Properties

    public GameObject Owner { get; private set; }
    public string Name { get; private set; }
    public bool IgnoreTimeScale { get; private set; }
    public TweenState State { get; private set; }

    /// <summary>
    /// The interpolated value: from + (to - from) * t, where t is Progress, or the curve at
    /// Progress when a curve was given. Exactly from at the start and to at the end without a
    /// curve.
    /// </summary>
    public float Value { get; private set; }

    /// <summary>
    /// Change of Value since the previous update. The deltas of all updates add up to the whole
    /// change of Value (to - from without a curve), with no remainder left by rounding.
    /// </summary>
    public float DeltaValue { get; private set; }

    /// <summary>
    /// Fraction of the duration that has passed, 0 to 1.
    /// </summary>
    public float Progress { get; private set; }

    /// <summary>
    /// A tween ends with its owner: a destroyed owner stops it without callbacks.
    /// </summary>
    internal bool OwnerDestroyed { get { return hasOwner && Owner == null; } }

    #endregion

    #region Methods

    internal TweenElement(GameObject owner, string name, bool ignoreTimeScale, float from, float to, float duration, AnimationCurve curve, Action<TweenElement> onUpdate, Action<TweenElement> onFinish)
    {
        Owner = owner;
        Name = name;
        IgnoreTimeScale = ignoreTimeScale;
        State = TweenState.Running;

        this.from = from;
        this.to = to;
        this.duration = duration;
        this.curve = curve;
        this.onUpdate = onUpdate;
        this.onFinish = onFinish;
        hasOwner = !ReferenceEquals(owner, null);

        Progress = 0f;
        Value = Evaluate(0f);
        startValue = Value;
    }

    /// <summary>
    /// Advances the tween by deltaTime. The update that reaches the duration (the first one for a
    /// zero or negative duration) lands on the end value, then the finish callback runs.
    /// </summary>
    internal void Update(float deltaTime)
    {
        if (State != TweenState.Running) return;

        elapsedTime += deltaTime;

        if (duration <= 0f || elapsedTime >= duration)
        {
            Complete(true, true);
            return;
        }

        SetProgress(elapsedTime / duration);
        if (onUpdate != null) onUpdate(this);
    }

    /// <summary>
    /// Ends a running tween; a tween already finished or stopped is left as it is (no callback
    /// runs twice).
    /// </summary>
    public void Stop(TweenStopAction stopAction = TweenStopAction.CompleteInterpolationMakeFinishCallback)
    {
        if (State == TweenState.Stopped) return;

        switch (stopAction)
        {
            case TweenStopAction.CompleteInterpolationMakeFinishCallback:
                Complete(true, true);
                break;

            case TweenStopAction.MakeFinishCallback:
                Complete(false, true);
                break;

            default:
                State = TweenState.Stopped;
                break;
        }
    }

    void Complete(bool interpolate, bool finishCallback)
    {
        // Stopped first, so callbacks may start a tween of the same owner and name.
        State = TweenState.Stopped;

        if (interpolate)
        {
            elapsedTime = Mathf.Max(elapsedTime, duration);
            SetProgress(1f);
            if (onUpdate != null) onUpdate(this);
        }

        if (finishCallback && onFinish != null) onFinish(this);
    }

    void SetProgress(float progress)
    {
        Progress = Mathf.Clamp01(progress);
        Value = Evaluate(Progress);

        // Measured from the start value rather than from the previous value, so rounding does
        // not pile up: the last delta takes the sum to exactly Value - startValue.
        DeltaValue = (Value - startValue) - deltaSum;
        deltaSum += DeltaValue;
    }

    float Evaluate(float progress)
    {
        float t = curve != null ? curve.Evaluate(progress) : progress;

        if (t == 0f) return from;
        if (t == 1f) return to;

        return from + (to - from) * t;
    }

    #endregion
}
