/*
 * Samples the three per-axis curves at the same time and combines the results into one Vector3.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomAnimationCurve
{
    public AnimationCurve x;
    public AnimationCurve y;
    public AnimationCurve z;
    public Vector3 Evaluate(float time)
    {
        return new Vector3(x.Evaluate(time), y.Evaluate(time), z.Evaluate(time));
    }
}
