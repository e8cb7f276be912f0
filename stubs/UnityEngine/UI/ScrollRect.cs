// Stand-in for Unity's UnityEngine.UI.ScrollRect: content, velocity, and onValueChanged, fired in the frame
// after the content moved (no dragging or inertia is simulated).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 velocityValue;
        private Vector2 lastContentPosition;
        private bool hasLastContentPosition;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Vector2 velocity
        {
            get { return velocityValue; }
            set { velocityValue = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Unity reports a moved content each frame (in LateUpdate) with the normalized scroll position.
        private void Update()
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 position = m_Content.anchoredPosition;
            if (hasLastContentPosition && position != lastContentPosition)
            {
                lastContentPosition = position;
                m_OnValueChanged.Invoke(NormalizedPosition());
                return;
            }
            lastContentPosition = position;
            hasLastContentPosition = true;
        }

        // The content's offset over its scrollable range on each axis (0 at the start), as for a content
        // anchored at the view's top left.
        private Vector2 NormalizedPosition()
        {
            RectTransform view = transform as RectTransform;
            Vector2 viewSize = view != null ? view.sizeDelta : Vector2.zero;
            Vector2 range = m_Content.sizeDelta - viewSize;
            float x = range.x != 0f ? -m_Content.anchoredPosition.x / range.x : 0f;
            float y = range.y != 0f ? 1f - m_Content.anchoredPosition.y / range.y : 0f;
            return new Vector2(x, y);
        }
    }
}
