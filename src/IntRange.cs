using System;
using UnityEngine;

[Serializable]
public class FloatRange
{
    #region CONSTRUCTORS
    public FloatRange(float start, float end)
    {
        this.start = start;
        this.end = end;
    }
    #endregion
    #region FIELDS
    public float start;
    public float end;
    #endregion
    #region PROPERTIES
    /// <summary>
    /// Plain end minus start; does not count the inclusive end, so 2 to 5 gives 3.
    /// </summary>
    public float Lenght { get { return end - start; } }
    #endregion
    #region METHODS
    /// <summary>
    /// Whether the value lies between <see cref="start"/> and <see cref="end"/>, both included.
    /// </summary>
    public bool InRange(float value)
    {
        return value >= start && value <= end;
    }
    /// <summary>
    /// Picks a random value between 2 range limits.
    /// </summary>
    public float GetRandomValue()
    {
        // Unity float Range can return the end value itself.
        return UnityEngine.Random.Range(start, end);
    }
    #endregion
}

[Serializable]
public class IntRange
{
    #region CONSTRUCTORS
    public IntRange(int start, int end)
    {
        this.start = start;
        this.end = end;
    }
    #endregion
    #region FIELDS
    public int start;
    public int end;
    #endregion
    #region PROPERTIES
    /// <summary>
    /// Example: 2 to 5 gives 3, although InRange accepts 4 values.
    /// </summary>
    public int Lenght { get { return end - start; } }
    #endregion
    #region METHODS
    /// <summary>
    /// Whether the value lies between <see cref="start"/> and <see cref="end"/>, both included.
    /// </summary>
    public bool InRange(int value)
    {
        return value >= start && value <= end;
    }
    /// <summary>
    /// Picks a random value between 2 range limits.
    /// </summary>
    public int GetRandomValue()
    {
        // Unity int Range excludes the end, unlike InRange; 2 to 5 yields 2, 3 or 4.
        return UnityEngine.Random.Range(start, end);
    }
    #endregion
}
