// Stand-in for Unity's UnityEngine.GameObject: components, hierarchy activation with OnEnable/OnDisable,
// tag, layer, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        internal bool dontDestroyOnLoad;
        internal string sceneName;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        // Components are added in order; at run time each is awoken as it is added (Unity).
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            LifeCycle.Register(this);
            transformComponent = new Transform();
            LifeCycle.Attach(this, transformComponent);
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }

        // Inner constructor for clones: no components but a Transform or RectTransform, not yet registered.
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transformComponent = rect ? new RectTransform() : new Transform();
            LifeCycle.Attach(this, transformComponent);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted here, whereas Unity throws when the tag is not defined in its
            // tag list.
            set { tagValue = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any integer is kept, whereas Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison, so an undefined tag gives false silently, whereas Unity
            // also logs an error for it.
            return tagValue == tag;
        }

        // Activates or deactivates; objects entering or leaving the active hierarchy get Awake/OnEnable or OnDisable.
        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfFlag = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                LifeCycle.HierarchyActivationChanged(this, isActive);
            }
        }

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transformComponent;
            }
            if (componentType == typeof(RectTransform))
            {
                // Unity: adding a RectTransform replaces the Transform.
                if (!(transformComponent is RectTransform))
                {
                    LifeCycle.ReplaceTransform(this, new RectTransform());
                }
                return transformComponent;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name);
                return null;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            LifeCycle.Attach(this, component);
            LifeCycle.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (!component.destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            LifeCycle.CollectComponents(this, typeof(T), list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        // Depth first, this object first; inactive objects are skipped unless includeInactive.
        Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            LifeCycle.CollectInChildren(this, type, includeInactive, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            LifeCycle.CollectInChildren(this, typeof(T), includeInactive, list, false);
            return list.ToArray();
        }

        // This object then its parents; inactive objects are skipped.
        public T GetComponentInParent<T>()
        {
            return (T)(object)LifeCycle.FindInParents(this, typeof(T), false);
        }
        #endregion

        #region Messages
        // Calls the named method (any access, no parameters) on every component of this object that has it;
        // Unity logs an error when none has it.
        public void SendMessage(string methodName)
        {
            if (destroyed)
            {
                return;
            }
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (component.destroyed)
                {
                    continue;
                }
                MethodInfo method = LifeCycle.FindMethod(component.GetType(), methodName, Type.EmptyTypes);
                if (method != null)
                {
                    received = true;
                    LifeCycle.Invoke(component, method, null);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
        #endregion
    }
}
