// Stand-in for Unity's UnityEngine.Collider: enabled, isTrigger, world bounds (an axis-aligned box) and
// the Rigidbody it moves with.
using System;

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
        internal Rigidbody attachedRigidbody
        {
            get { return (Rigidbody)LifeCycle.FindInParents(owner, typeof(Rigidbody), true); }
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
                Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                Vector3 max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = t.TransformPoint(center + new Vector3((i & 1) != 0 ? half.x : -half.x,
                        (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z));
                    min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
                    max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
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
