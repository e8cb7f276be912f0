// Stand-in for Unity's UnityEngine.UI.Selectable: interactable, its target graphic (image), and whether it
// takes input now (active, enabled, interactable, and no parent CanvasGroup that blocks it).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Unity's editor wires the Graphic on the same object when the component is added; a builder that
        // did not set one gets that Graphic here.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Graphic>();
                }
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            // A CanvasGroup above (or on) this object with interactable off blocks it.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }

        // Whether a click by the host reaches this control now.
        internal bool CanBePressed()
        {
            return this != null && isActiveAndEnabled && IsInteractable();
        }
    }
}
