using System;
using System.Globalization;
using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Components of type T (a class or an interface) on the transform and on all its children,
    /// active or not, the transform's own first.
    /// </summary>
    public static T[] GetComponentsInCore<T>(this Transform transform)
    {
        return transform.GetComponentsInChildren<T>(true);
    }

    /// <summary>
    /// First letter of each word upper case, e.g. "coins bag" gives "Coins Bag".
    /// </summary>
    public static string ToTitleCase(this string text)
    {
        if (string.IsNullOrEmpty(text)) return text;

        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
    }

    /// <summary>
    /// Flies the transform to a UI element; see TransformLerper.MoveToCanvas.
    /// </summary>
    public static void MoveToCanvas(this Transform transform, Transform canvasElement, Quaternion endRotation, Vector3 endScale, Action onMoveFinish, int horizontalDirection = 0)
    {
        TransformLerper.MoveToCanvas(transform, canvasElement, endRotation, endScale, onMoveFinish, horizontalDirection);
    }
}
