using UnityEngine;

/// <summary>
/// PlayerPrefs helpers for types Unity does not store. A bool is kept as an int (1 true, 0 false),
/// so PlayerPrefs.HasKey and PlayerPrefs.DeleteKey work on it as on any int.
/// </summary>
public static class ExtendedPlayerPrefs
{
    /// <summary>
    /// A key never saved (or deleted) reads as defaultValue.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
