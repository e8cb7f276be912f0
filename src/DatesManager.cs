using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Saves dates in PlayerPrefs as their tick count in a string (an int cannot hold it).
/// </summary>
public static class DatesManager
{
    /// <summary>
    /// A key never saved, or not holding a date, reads as DateTime.MinValue, so any time measured
    /// from it has already passed.
    /// </summary>
    public static DateTime GetDate(string key)
    {
        long ticks;
        string value = PlayerPrefs.GetString(key, string.Empty);

        if (!long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)) return DateTime.MinValue;
        if (ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks) return DateTime.MinValue;

        // Dates are saved from DateTime.Now, so they read back as local time.
        return new DateTime(ticks, DateTimeKind.Local);
    }

    public static void UpdateDate(string key, DateTime date)
    {
        PlayerPrefs.SetString(key, date.Ticks.ToString(CultureInfo.InvariantCulture));
    }
}
