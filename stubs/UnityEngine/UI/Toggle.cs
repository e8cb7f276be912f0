// Stand-in for Unity's UnityEngine.UI.Toggle: isOn; a change of isOn (set, or a click) fires onValueChanged.
// Press() is stand-in-only: the host's click.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        // Stand-in-only: a click from the host; flips isOn when the toggle takes input. Returns whether it did.
        public bool Press()
        {
            if (!CanBePressed())
            {
                return false;
            }
            isOn = !isOn;
            return true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Press();
        }
    }
}
