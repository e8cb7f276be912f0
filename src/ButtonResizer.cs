/*
 * Adds an invisible child Image that stretches over this button and reaches past its edges, so the
 * area that takes raycasts grows by the multiplier. Awake builds that child once, and in the
 * editor a green outline of the same enlarged area is drawn while the object is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonResizer : MonoBehaviour
{
    public float scaleMutiplier;
    /// <summary>
    /// Serialized but hidden so the cached RectTransform persists; Awake and the gizmo fetch it
    /// only when it is still null.
    /// </summary>
    [SerializeField,HideInInspector]RectTransform rectTransform;
    void Awake()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        Create();
    }
    void OnDrawGizmosSelected()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        // Get the corners in world coordinates
        Vector3[] worldCorners = new Vector3[4];
        rectTransform.GetWorldCorners(worldCorners);

        // Compute the center of the RectTransform in world coordinates
        Vector3 center = new Vector2((worldCorners[0].x + worldCorners[2].x) / 2, (worldCorners[1].y + worldCorners[3].y) / 2);

        // Scale each corner Vector3 away from the center as much as Create grows the hitbox
        for (int i = 0; i < worldCorners.Length; i++)
        {
            Vector3 directionFromCenter = worldCorners[i] - center;
            worldCorners[i] = center + directionFromCenter * (1 + scaleMutiplier / 2);
        }
        Gizmos.color = Color.green;
        // Draw lines between the scaled corners
        Gizmos.DrawLine(worldCorners[0], worldCorners[1]);
        Gizmos.DrawLine(worldCorners[1], worldCorners[2]);
        Gizmos.DrawLine(worldCorners[2], worldCorners[3]);
        Gizmos.DrawLine(worldCorners[3], worldCorners[0]);
    }
    /// <summary>
    /// Each call adds one more child, so calling it again after Awake stacks duplicate hitboxes.
    /// </summary>
    public void Create()
    {
        GameObject hitboxGameObject = new GameObject("ResizedButton");
        hitboxGameObject.AddComponent<RectTransform>();
        hitboxGameObject.AddComponent<Image>();

        RectTransform hitboxRectTransform = hitboxGameObject.GetComponent<RectTransform>();
        Image hitboxGameIamge = hitboxGameObject.GetComponent<Image>();

        hitboxRectTransform.SetParent(transform, false);
        hitboxRectTransform.anchoredPosition = Vector2.zero;
        // With anchors stretched from 0 to 1, sizeDelta is added to the parent size: a 200x100
        // parent with multiplier 1 gets 100x50 added, giving 300x150, which matches the gizmo's (1
        // + m/2) scale.
        hitboxRectTransform.sizeDelta = rectTransform.sizeDelta * scaleMutiplier / 2;
        hitboxRectTransform.anchorMin = Vector2.zero;
        hitboxRectTransform.anchorMax = Vector2.one;
        // A centered pivot with a zero anchoredPosition keeps the enlarged area centered on the
        // button.
        hitboxRectTransform.pivot = Vector2.one / 2;
        hitboxGameIamge.color = Color.clear;
    }
}
