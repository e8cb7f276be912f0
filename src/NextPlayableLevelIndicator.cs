/*
 * Marker for the next playable level, showing an arrow or a hand at a given world position. Hide
 * plays a "Hide" animation, and its end clears both children and deactivates the marker.
 */
using UnityEngine;

public class NextPlayableLevelIndicator : MonoBehaviour
{
    public GameObject arrow;
    public GameObject hand;
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void Show(NextPlayableLevelIndicatorType type)
    {
        // Only the matching child is enabled; a type other than Arrow or Hand shows the marker
        // with neither.
        if (type == NextPlayableLevelIndicatorType.Arrow)
        {
            arrow.SetActive(true);

        }
        else if (type == NextPlayableLevelIndicatorType.Hand)
        {
            hand.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // The animation trigger is skipped when the marker is already hidden.
        if (!gameObject.activeSelf)
        {
            return;
        }

        animator.SetTrigger("Hide");
    }

    private void OnHideAnimationEnd()
    {
        // Both children are cleared so the next Show starts with only the one it picks.
        arrow.SetActive(false);
        hand.SetActive(false);

        gameObject.SetActive(false);
    }
}
