// Stand-in for Unity's UnityEngine.UI.Button: onClick, invoked by a click when the button takes input.
// Press() is stand-in-only: the host's click.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // Stand-in-only: a click from the host; invokes onClick when active in hierarchy, enabled and
        // interactable. Returns whether it was invoked.
        public bool Press()
        {
            if (!CanBePressed())
            {
                return false;
            }
            m_OnClick.Invoke();
            return true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }
    }
}
