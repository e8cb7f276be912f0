// Stand-in for Unity's UnityEngine.RectTransform: anchors, pivot, anchoredPosition, sizeDelta and world corners,
// laid out inside the parent RectTransform's rect as Unity does (the localPosition is the pivot's place in it).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);
        // Kept as Unity keeps it: the localPosition (x, y) follows from it and the parent's rect; z is localPosition.z.
        Vector2 anchoredPositionValue = Vector2.zero;

        internal RectTransform()
        {
        }

        // The parent's rect size (zero without a RectTransform parent).
        Vector2 ParentSize
        {
            get
            {
                RectTransform parentRect = parentTransform as RectTransform;
                return parentRect == null ? Vector2.zero : parentRect.RectSize;
            }
        }

        // The point the anchoredPosition is measured from, in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                RectTransform parentRect = parentTransform as RectTransform;
                if (parentRect == null)
                {
                    return Vector2.zero;
                }
                Vector2 parentMin = parentRect.RectMin;
                Vector2 parentSize = parentRect.RectSize;
                Vector2 anchor = new Vector2(anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x,
                    anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y);
                return new Vector2(parentMin.x + parentSize.x * anchor.x, parentMin.y + parentSize.y * anchor.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return anchoredPositionValue; }
            set { anchoredPositionValue = value; }
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 reference = AnchorReference;
            return new Vector3(reference.x + anchoredPositionValue.x, reference.y + anchoredPositionValue.y, localPositionValue.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            Vector2 reference = AnchorReference;
            anchoredPositionValue = new Vector2(value.x - reference.x, value.y - reference.y);
            localPositionValue = new Vector3(0f, 0f, value.z);
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        // Changing anchors or pivot keeps anchoredPosition and sizeDelta (the rect moves), as in Unity.
        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        public Vector2 pivot
        {
            get { return pivotValue; }
            set { pivotValue = value; }
        }

        // The rect's size: sizeDelta plus the anchors' span of the parent's rect.
        internal Vector2 RectSize
        {
            get
            {
                Vector2 parentSize = ParentSize;
                return new Vector2(sizeDeltaValue.x + parentSize.x * (anchorMaxValue.x - anchorMinValue.x),
                    sizeDeltaValue.y + parentSize.y * (anchorMaxValue.y - anchorMinValue.y));
            }
        }

        // The rect's lower left corner in local space (the pivot is at the origin).
        internal Vector2 RectMin
        {
            get
            {
                Vector2 size = RectSize;
                return new Vector2(-pivotValue.x * size.x, -pivotValue.y * size.y);
            }
        }

        // The four corners of the rect in world space: bottom left, top left, top right, bottom right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector2 min = RectMin;
            Vector2 max = min + RectSize;
            fourCornersArray[0] = TransformPoint(new Vector3(min.x, min.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(min.x, max.y, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(max.x, max.y, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(max.x, min.y, 0f));
        }

        // Copies the layout values (Instantiate).
        internal void CopyLayoutFrom(RectTransform other)
        {
            anchorMinValue = other.anchorMinValue;
            anchorMaxValue = other.anchorMaxValue;
            pivotValue = other.pivotValue;
            sizeDeltaValue = other.sizeDeltaValue;
            anchoredPositionValue = other.anchoredPositionValue;
        }
    }
}
