/*
 * Range is an inclusive integer interval, and RangeGroup splits a limit interval into adjacent
 * ranges that are edited through their shared boundaries. With clamp set, neighbours sit one apart
 * (left.end + 1 == right.start); without it they share the boundary value. The boundary setters
 * clamp their input so no range inverts, and the percent helpers map boundaries to fractions of
 * the limit span.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Range
{
    public int start;
    public int end;

    public Range(int start, int end)
    {
        this.start = start;
        this.end = end;
    }

    /// <summary>
    /// One less than the number of values: start 2, end 5 gives 3.
    /// </summary>
    public int Lenght
    {
        get { return end - start; }
    }
    

    public bool InRange(int value)
    {
        return value >= start && value <= end;
    }
    public int GetRandomValue()
    {
        // Random.Range with int arguments excludes its maximum, so end + 1 makes end reachable.
        return UnityEngine.Random.Range(start, end + 1);
    }
    public List<int> GetAllRangeValues()
    {
        List<int> values = new List<int>();
        // start 2, end 5 yields 2, 3, 4, 5; a start above end yields an empty list.
        for (int i = start; i <= end; i++)
        {
            values.Add(i);
        }
        return values;
    }
}

[Serializable]
public class RangeGroup
{
    [SerializeField, HideInInspector] private bool clamp;

    public Range limitRange;
    public List<Range> ranges = new List<Range>();

    public RangeGroup(int start, int end, bool clamp)
    {
        this.clamp = clamp;
        limitRange = new Range(start, end);
    }
    private int Offset
    {
        get { return clamp ? 1 : 0; }
    }
    public int Start
    {
        get { return limitRange.start; }
    }
    public int End
    {
        get { return limitRange.end; }
    }
    public int Lenght
    {
        get { return limitRange.Lenght; }
    }
    public int Count
    {
        get { return ranges.Count; }
    }

    public void SetMinimun(int rangeIndex, int value)
    {
        // The first range's start stays at the limit start.
        if (rangeIndex == 0)
        {
            return;
        }

        Range left = ranges[rangeIndex - 1];
        Range right = ranges[rangeIndex];

        // With clamp on and ranges [0,4] and [5,10], value 7 gives [0,6] and [7,10]; the clamp
        // bounds keep neither range inverted.
        value = Mathf.Clamp(value, left.start + Offset, right.end);

        left.end = value - Offset;
        right.start = value;
    }
    public void SetMaximun(int rangeIndex, int value)
    {
        // The last range's end stays at the limit end.
        if (rangeIndex == Count - 1)
        {
            return;
        }

        Range right = ranges[rangeIndex + 1];
        Range left = ranges[rangeIndex];

        // The upper bound keeps the right range from inverting.
        value = Mathf.Clamp(value, left.start, right.end - Offset);

        right.start = value + Offset;
        left.end = value;
    }
    public int GetMinimun(int rangeIndex)
    {
        return ranges[rangeIndex].start;
    }
    public int GetMaximun(int rangeIndex)
    {
        return ranges[rangeIndex].end;
    }
    public void AddRange(string name = "")
    {
        if (ranges.Count > 0)
        {
            Range lastRange = ranges[ranges.Count - 1];
            // Splits the last range in half: limit [0,10] with clamp and a single range [0,10]
            // becomes [0,5] and [6,10].
            int newRangeValue = lastRange.Lenght / 2;
            lastRange.end = lastRange.start + newRangeValue;
            ranges.Add(new Range(lastRange.end + Offset, limitRange.end));
        }
        else
        {
            ranges.Add(new Range(limitRange.start, limitRange.end));
        }
    }
    public void RemoveRange()
    {
        if (ranges.Count == 0)
        {
            return;
        }

        ranges.RemoveAt(ranges.Count - 1);
        if (ranges.Count > 0)
        {
            // The new last range absorbs the removed span up to the limit end.
            ranges[ranges.Count - 1].end = limitRange.end;
        }
    }
    public float GetPercentOfMinimun(int rangeIndex)
    {
        Range range = ranges[rangeIndex];
        if (rangeIndex == 0)
        {
            return (float)(range.start - limitRange.start) / Lenght;
        }
        else
        {
            // Subtracting Offset puts the boundary at the previous range's end: for [0,5] and
            // [6,10] in [0,10] with clamp, both GetPercentOfMinimun(1) and GetPercentOfMaximun(0)
            // give 0.5.
            return (float)(range.start - Offset - limitRange.start) / Lenght;
        }
    }
    public float GetPercentOfMaximun(int rangeIndex)
    {
        Range range = ranges[rangeIndex];
        return (float)(range.end - limitRange.start) / Lenght;
    }
    public float GetPercent(int rangeIndex)
    {
        Range range = ranges[rangeIndex];
        // Divides by limitRange.end; [0,5] in [0,10] gives 0.5. A zero divisor here or in the
        // other percent helpers yields Infinity or NaN rather than an exception.
        return (float)range.Lenght / limitRange.end;
    }
    public Range GetRange(int index)
    {
        return ranges[index];
    }
    public int GetRangeIndexOfValue(int value)
    {
        // Returns the first range holding the value, so without clamp a shared boundary goes to
        // the lower index; -1 means no range holds it.
        for (int i = 0; i < ranges.Count; i++)
        {
            if (ranges[i].InRange(value))
            {
                return i;
            }
        }
        return -1;
    }
}
