// Stand-in for Unity's UnityEngine.Object: name, Unity's null rule (a destroyed object == null), Instantiate
// (deep copy), Destroy (end of frame), DestroyImmediate, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Every live object, so StandIn.Reset can destroy assets too.
        internal static readonly HashSet<Object> allObjects = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static int nextInstanceId = 1;

        string objectName = "";
        internal bool destroyed;
        // Made inside StandIn.AssetScope (a prefab or loaded data): no life cycle, not in a scene.
        internal bool isAsset;
        readonly int instanceId;

        public Object()
        {
            instanceId = nextInstanceId++;
            isAsset = StandIn.InAssetScope;
            allObjects.Add(this);
        }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            objectName = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other is Object otherObject)
            {
                return this == otherObject;
            }
            // Unity: a destroyed object equals plain null.
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        #region Null rule
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }
        #endregion

        #region Destroy
        // Destroyed at the end of the current frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                StandIn.QueueDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        // Destroys at once; assets (prefabs, data) only with allowDestroyingAssets, as Unity.
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (!allowDestroyingAssets && LifeCycle.IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            LifeCycle.DestroyNow(obj);
        }

        // Keeps the root GameObject of obj across scene loads (Unity: root objects only).
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component component)
            {
                go = component.gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }
        #endregion

        #region Find
        // The first object of the type on an active scene object (creation order).
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object found in LifeCycle.FindSceneObjects(typeof(T)))
            {
                return (T)found;
            }
            return null;
        }
        #endregion
    }
}
