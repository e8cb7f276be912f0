// Stand-in for Unity's UnityEngine.Physics: raycasts against the world boxes of active, enabled colliders, and
// trigger contacts: when a collider moving with a Rigidbody starts to overlap a trigger collider (or the reverse),
// OnTriggerEnter(Collider other) goes to both objects' scripts. No forces, no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        // Pairs of colliders (instance ids) overlapping at the last trigger pass.
        static HashSet<long> contacts = new HashSet<long>();

        // The nearest collider on a layer in layerMask whose box the ray enters within maxDistance
        // (a ray starting inside a box does not hit it, as in Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 direction = ray.direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider collider in ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds box = collider.bounds;
                float distance;
                if (EnterBox(ray.origin, direction, box.min, box.max, out distance)
                    && distance <= maxDistance && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { collider = collider };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test: the distance at which the ray enters the box.
        static bool EnterBox(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float distance)
        {
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis);
                float d = Axis(direction, axis);
                float low = Axis(min, axis);
                float high = Axis(max, axis);
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < low || o > high)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (low - o) / d;
                float t2 = (high - o) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0f)
            {
                return false;
            }
            distance = enter;
            return true;
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        // Enabled colliders on active scene objects.
        static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in LifeCycle.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    if (component is Collider collider && !collider.destroyed && collider.enabled)
                    {
                        list.Add(collider);
                    }
                }
            }
            return list;
        }

        // The trigger pass of a frame: new overlaps of a trigger with a collider, one of them with a Rigidbody.
        internal static void UpdateTriggers()
        {
            List<Collider> colliders = ActiveColliders();
            int count = colliders.Count;
            Bounds[] boxes = new Bounds[count];
            Rigidbody[] bodies = new Rigidbody[count];
            bool anyBody = false;
            for (int i = 0; i < count; i++)
            {
                bodies[i] = colliders[i].attachedRigidbody;
                anyBody |= bodies[i] != null;
            }
            if (!anyBody)
            {
                contacts = new HashSet<long>();
                return;
            }
            for (int i = 0; i < count; i++)
            {
                boxes[i] = colliders[i].bounds;
            }
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < count; i++)
            {
                if (bodies[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (i == j || (bodies[j] != null && j < i) || bodies[i] == bodies[j] || a.gameObject == b.gameObject
                        || !(a.isTrigger || b.isTrigger) || !Overlap(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    long key = PairKey(a, b);
                    if (now.Add(key) && !contacts.Contains(key))
                    {
                        entered.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            contacts = now;
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                LifeCycle.SendToObject(pair.Key.gameObject, "OnTriggerEnter", pair.Value, typeof(Collider));
                LifeCycle.SendToObject(pair.Value.gameObject, "OnTriggerEnter", pair.Key, typeof(Collider));
            }
        }

        // Boxes that share some volume (touching faces do not count).
        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min;
            Vector3 aMax = a.max;
            Vector3 bMin = b.min;
            Vector3 bMax = b.max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z
                && bMin.z < aMax.z;
        }

        static long PairKey(Collider a, Collider b)
        {
            long first = a.GetInstanceID();
            long second = b.GetInstanceID();
            return first < second ? (first << 32) | second : (second << 32) | first;
        }

        internal static void Reset()
        {
            contacts = new HashSet<long>();
        }
    }
}
