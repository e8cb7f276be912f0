/*
 * Invokes onPress every frame while a pointer is held down on the button, from pointer down until
 * pointer up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class VirtualButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool pressing;
    [HideInInspector]
    public UnityEvent onPress = new UnityEvent();
    public KeyCode simultionKey;


    void Update()
    {
        // Fires once per frame, so a longer hold fires more often.
        if (pressing)
            onPress.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }
} 
