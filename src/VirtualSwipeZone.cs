/*
 * Turns drags into diagonal direction events. Within one drag, the first drag event whose movement
 * exceeds minimunMagnitude fires onSwipe with the signs of its x and y. Swiping is then blocked
 * until the next drag begins. Holding an arrow key while pressing the other axis's arrow fires the
 * same events.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VirtualSwipeZone : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    // Variables

    public float minimunMagnitude;

    bool canSwipe;
    public UnityEventT<Vector2Int> onSwipe = new UnityEventT<Vector2Int>();


    // Life Cycle

    private void Update()
    {
        // Up or Down must be held before Left or Right is pressed in that frame; holding Up and
        // pressing Left gives (-1, 1).
        if (Input.GetKeyDown(KeyCode.LeftArrow) && Input.GetKey(KeyCode.UpArrow))
            PerformSwipe(new Vector2Int(-1, 1));

        if (Input.GetKeyDown(KeyCode.RightArrow) && Input.GetKey(KeyCode.UpArrow))
            PerformSwipe(new Vector2Int(1, 1));

        if (Input.GetKeyDown(KeyCode.LeftArrow) && Input.GetKey(KeyCode.DownArrow))
            PerformSwipe(new Vector2Int(-1, -1));

        if (Input.GetKeyDown(KeyCode.RightArrow) && Input.GetKey(KeyCode.DownArrow))
            PerformSwipe(new Vector2Int(1, -1));
    }

    /// <summary>
    /// Keyboard swipes also clear the flag, so a drag already in progress can no longer fire.
    /// </summary>
    void PerformSwipe(Vector2Int swipeDirection)
    {
        // Disable swiping until begin drag again
        canSwipe = false;

        // Do the output
        onSwipe.Invoke(swipeDirection);
    }

    #region Pointer Events

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Enable swipe flag
        canSwipe = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!canSwipe) return;

        // The delta covers movement since the previous drag event only, so a slow drag may never
        // pass the threshold.
        Vector2 swipe = eventData.delta;
        float magnitud = swipe.magnitude;

        if (magnitud > minimunMagnitude)
        {
            // A y of exactly 0 counts as downward.
            if (swipe.y > 0)
            {
                // An x of exactly 0 fires nothing and leaves canSwipe set, so a later drag event
                // in the same drag can still fire.
                if (swipe.x < 0)
                {
                    PerformSwipe(new Vector2Int(-1, 1));
                }

                else if (swipe.x > 0)
                {
                    PerformSwipe(new Vector2Int(1, 1));
                }
            }
            else
            {
                if (swipe.x < 0)
                {
                    PerformSwipe(new Vector2Int(-1, -1));
                }

                else if (swipe.x > 0)
                {
                    PerformSwipe(new Vector2Int(1, -1));
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Disable swipe flag
        canSwipe = false;
    }

    #endregion
}
