using UnityEngine;

/// <summary>
/// Gizmo helpers for the scene view.
/// </summary>
public static class ExtendedGizmos
{
    /// <summary>
    /// A text label at a world position, drawn only by the editor's scene view; outside the
    /// editor it draws nothing.
    /// </summary>
    public static void DrawTextPoint(Vector3 position, string text)
    {
    }
}
