/*
 * A serializable duration made of a unit and a numeric value, turned into a TimeSpan on demand and
 * usable directly wherever a TimeSpan is expected.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeObject
{
    public TimeObjectType type;
    public double value;

    public TimeSpan TimeSpan
    {
        get {
            // For example, Minutes with value 1.5 gives 90 seconds, and any enum value not listed
            // gives zero.
            switch (type) {
                case TimeObjectType.Miliseconds:
                    return TimeSpan.FromMilliseconds(value);
                case TimeObjectType.Seconds:
                    return TimeSpan.FromSeconds(value);
                case TimeObjectType.Minutes:
                    return TimeSpan.FromMinutes(value);
                case TimeObjectType.Hours:
                    return TimeSpan.FromHours(value);
                case TimeObjectType.Days:
                    return TimeSpan.FromDays(value);
                default:
                    return TimeSpan.Zero;
            }
        }
    }
    
    /// <summary>
    /// A null TimeObject throws NullReferenceException here, because its property is read directly.
    /// </summary>
    public static implicit operator TimeSpan (TimeObject timeObject)
    {
        return timeObject.TimeSpan;
    }
}
