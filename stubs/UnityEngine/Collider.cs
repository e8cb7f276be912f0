// Stand-in for Unity's UnityEngine.Collider: enabled, isTrigger, world bounds (an axis-aligned box) and
// the Rigidbody it moves with.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledFlag = true;
        bool isTriggerFlag;

        // A disabled collider is not hit by raycasts and has no trigger contacts.
        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public bool isTrigger
        {
            get { return isTriggerFlag; }
            set { isTriggerFlag = value; }
        }

        // The Rigidbody on this object or its nearest parent with one.
        public Rigidbody attachedRigidbody
        {
            get { return owner.GetComponentInParent<Rigidbody>(true); }
        }

        // The world axis-aligned box around the collider's local box.
        public Bounds bounds
        {
            get
            {
                Vector3 center;
                Vector3 size;
                GetLocalBox(out center, out size);
                Vector3 half = size * 0.5f;
                Transform t = transform;
                Vector3 first = t.TransformPoint(center - half);
                Bounds result = new Bounds(first, Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y,
                        (i & 4) != 0 ? half.z : -half.z);
                    result.Encapsulate(t.TransformPoint(center + corner));
                }
                return result;
            }
        }

        // The collider's box in its own transform's space.
        internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }
    }
}
