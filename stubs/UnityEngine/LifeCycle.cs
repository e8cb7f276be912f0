// Stand-in engine internals for Unity's object life cycle: the scene object list, Awake/OnEnable/OnDisable/OnDestroy
// by reflection (private methods and base classes included), activation, destruction and component lookups.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class LifeCycle
    {
        // Live scene GameObjects (not assets) in creation order.
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        // While above zero (a scene builder or an Instantiate runs), new components wait in pendingAwake.
        internal static int deferDepth;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly HashSet<Component> pendingSet = new HashSet<Component>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static void Clear()
        {
            sceneObjects.Clear();
            pendingAwake.Clear();
            pendingSet.Clear();
            deferDepth = 0;
        }

        #region Registration
        internal static void Register(GameObject go)
        {
            if (!go.isAsset)
            {
                go.sceneName = StandIn.ActiveSceneName;
                sceneObjects.Add(go);
            }
        }

        internal static void Attach(GameObject go, Component component)
        {
            component.owner = go;
            component.isAsset = go.isAsset;
            go.components.Add(component);
        }

        // Turns the object's Transform into the given RectTransform, keeping its place in the hierarchy.
        internal static void ReplaceTransform(GameObject go, RectTransform rect)
        {
            Transform old = go.transformComponent;
            rect.owner = go;
            rect.isAsset = go.isAsset;
            rect.parentTransform = old.parentTransform;
            rect.SetLocalPosition(old.localPositionValue);
            rect.localRotationValue = old.localRotationValue;
            rect.localScaleValue = old.localScaleValue;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            old.children.Clear();
            go.components[go.components.IndexOf(old)] = rect;
            go.transformComponent = rect;
            old.destroyed = true;
            Object.allObjects.Remove(old);
        }

        // A component added to a GameObject: awoken at once at run time when the object is active,
        // after the builder or Instantiate that made it otherwise, never for assets.
        internal static void ComponentAdded(Component component)
        {
            if (component.owner.isAsset)
            {
                return;
            }
            if (deferDepth > 0)
            {
                AddPending(component);
                return;
            }
            if (component.owner.activeInHierarchy)
            {
                Activate(component);
            }
        }

        static void AddPending(Component component)
        {
            if (pendingSet.Add(component))
            {
                pendingAwake.Add(component);
            }
        }

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        // Ends a deferral; at the outermost one the waiting components are awoken in creation order.
        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth > 0)
            {
                return;
            }
            deferDepth = 0;
            while (pendingAwake.Count > 0)
            {
                Component[] waiting = pendingAwake.ToArray();
                pendingAwake.Clear();
                pendingSet.Clear();
                foreach (Component component in waiting)
                {
                    if (!component.destroyed && component.owner.activeInHierarchy)
                    {
                        Activate(component);
                    }
                }
            }
        }
        #endregion

        #region Enable and disable
        static bool IsEnabled(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            return behaviour == null || behaviour.enabled;
        }

        // Awake once, then OnEnable when enabled (the object is active in hierarchy).
        static void Activate(Component component)
        {
            if (component.destroyed)
            {
                return;
            }
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            if (component.destroyed || !component.owner.activeInHierarchy)
            {
                return;
            }
            if (IsEnabled(component) && !component.enabledCalled)
            {
                component.enabledCalled = true;
                Send(component, "OnEnable");
            }
        }

        static void Deactivate(Component component)
        {
            if (component.enabledCalled)
            {
                component.enabledCalled = false;
                Send(component, "OnDisable");
            }
        }

        // The object and its descendants that follow its activeInHierarchy (children with activeSelf), pre-order.
        static List<GameObject> Subtree(GameObject go, bool onlyActiveSelf)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go.transformComponent, onlyActiveSelf, list);
            return list;
        }

        static void AddSubtree(Transform t, bool onlyActiveSelf, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray())
            {
                if (!onlyActiveSelf || child.gameObject.activeSelfFlag)
                {
                    AddSubtree(child, onlyActiveSelf, list);
                }
            }
        }

        // The object's activeInHierarchy changed (SetActive or a new parent): Awake/OnEnable or OnDisable
        // down the hierarchy; deactivation stops the coroutines (Unity).
        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset)
            {
                return;
            }
            foreach (GameObject g in Subtree(go, true))
            {
                foreach (Component component in g.components.ToArray())
                {
                    if (g.activeInHierarchy != active)
                    {
                        break;
                    }
                    if (active)
                    {
                        if (!component.awoken && deferDepth > 0)
                        {
                            AddPending(component);
                            continue;
                        }
                        Activate(component);
                    }
                    else
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            behaviour.StopAllCoroutines();
                        }
                        Deactivate(component);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            GameObject go = behaviour.owner;
            if (go == null || go.isAsset || behaviour.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!behaviour.enabled)
            {
                Deactivate(behaviour);
            }
            else if (!behaviour.awoken && deferDepth > 0)
            {
                AddPending(behaviour);
            }
            else
            {
                Activate(behaviour);
            }
        }
        #endregion

        #region Frame messages
        // Start for every awoken, active and enabled component not started yet (repeated for objects made in Start).
        internal static void CallStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (GameObject go in sceneObjects.ToArray())
                {
                    if (go.destroyed || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component component in go.components.ToArray())
                    {
                        if (component.awoken && !component.started && component.enabledCalled && !component.destroyed
                            && go.activeInHierarchy)
                        {
                            component.started = true;
                            any = true;
                            object result = Send(component, "Start");
                            if (result is System.Collections.IEnumerator routine && component is MonoBehaviour behaviour)
                            {
                                behaviour.StartCoroutine(routine);
                            }
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // Update for every started, active and enabled component alive at the start of the pass.
        internal static void CallUpdates()
        {
            List<Component> toUpdate = new List<Component>();
            foreach (GameObject go in sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components)
                {
                    if (component.started && FindMethod(component.GetType(), "Update", Type.EmptyTypes) != null)
                    {
                        toUpdate.Add(component);
                    }
                }
            }
            foreach (Component component in toUpdate)
            {
                if (!component.destroyed && component.enabledCalled && component.owner.activeInHierarchy)
                {
                    Send(component, "Update");
                }
            }
        }

        // A message with one argument to every awoken component of the active object; as in Unity, trigger
        // messages reach disabled scripts too.
        internal static void SendToObject(GameObject go, string methodName, object argument, Type argumentType)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component.destroyed || !component.awoken)
                {
                    continue;
                }
                // A method of that name with no parameter is not found here, while Unity also
                // calls collision messages such as OnCollisionEnter when they are declared without
                // their parameter.
                MethodInfo method = FindMethod(component.GetType(), methodName, new Type[] { argumentType });
                if (method != null)
                {
                    Invoke(component, method, new object[] { argument });
                }
            }
        }

        // The message to one component when it is alive and enabled (OnEnable called).
        internal static void SendWithArgument(Component component, string methodName, object argument, Type argumentType)
        {
            if (component.destroyed || !component.enabledCalled)
            {
                return;
            }
            MethodInfo method = FindMethod(component.GetType(), methodName, new Type[] { argumentType });
            if (method != null)
            {
                Invoke(component, method, new object[] { argument });
            }
        }
        #endregion

        #region Reflection
        // The most derived instance method of that name and parameter types, any access.
        internal static MethodInfo FindMethod(Type type, string methodName, Type[] parameterTypes)
        {
            (Type, string, Type) key = (type, methodName, parameterTypes.Length > 0 ? parameterTypes[0] : null);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, parameterTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Send(Component component, string methodName)
        {
            MethodInfo method = FindMethod(component.GetType(), methodName, Type.EmptyTypes);
            return method == null ? null : Invoke(component, method, null);
        }

        // Calls a script method; an exception is logged and the frame goes on, as in Unity.
        internal static object Invoke(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
        #endregion

        #region Destroy
        internal static bool IsAsset(Object obj)
        {
            return obj is Component component && component.owner != null ? component.owner.isAsset : obj.isAsset;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                Deactivate(component);
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                }
                if (component.awoken)
                {
                    Send(component, "OnDestroy");
                }
                component.destroyed = true;
                component.owner.components.RemoveAll(c => ReferenceEquals(c, component));
                Object.allObjects.Remove(component);
            }
            else
            {
                obj.destroyed = true;
                Object.allObjects.Remove(obj);
            }
        }

        // OnDisable then OnDestroy for the whole hierarchy, then everything in it reads as null.
        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = Subtree(go, false);
            if (!go.isAsset)
            {
                foreach (GameObject g in all)
                {
                    foreach (Component component in g.components.ToArray())
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            behaviour.StopAllCoroutines();
                        }
                        Deactivate(component);
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component component in g.components.ToArray())
                    {
                        if (component.awoken && !component.destroyed)
                        {
                            Send(component, "OnDestroy");
                        }
                    }
                }
            }
            Transform parent = go.transformComponent.parentTransform;
            if (parent != null)
            {
                parent.children.RemoveAll(t => ReferenceEquals(t, go.transformComponent));
            }
            foreach (GameObject g in all)
            {
                foreach (Component component in g.components)
                {
                    component.destroyed = true;
                    Object.allObjects.Remove(component);
                }
                g.destroyed = true;
                Object.allObjects.Remove(g);
            }
        }

        // Drops destroyed objects from the scene list (they are skipped until then).
        internal static void Compact()
        {
            sceneObjects.RemoveAll(go => go.destroyed);
        }
        #endregion

        #region Lookups
        internal static void CollectComponents<T>(GameObject go, Type type, List<T> list)
        {
            foreach (Component component in go.components)
            {
                if (!component.destroyed && type.IsInstanceOfType(component))
                {
                    list.Add((T)(object)component);
                }
            }
        }

        // Depth first from go; inactive objects skipped unless includeInactive.
        internal static bool CollectInChildren<T>(GameObject go, Type type, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            CollectComponents(go, type, list);
            if (firstOnly && list.Count > 0)
            {
                return true;
            }
            foreach (Transform child in go.transformComponent.children)
            {
                if (CollectInChildren(child.gameObject, type, includeInactive, list, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        // The first component of the type on the object or its parents; inactive objects are skipped unless
        // includeInactive.
        internal static Component FindInParents(GameObject go, Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            for (Transform t = go.transformComponent; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    CollectComponents(t.gameObject, type, list);
                    if (list.Count > 0)
                    {
                        return list[0];
                    }
                }
            }
            return null;
        }

        // Components of the type on active scene objects.
        internal static IEnumerable<Object> FindSceneObjects(Type type)
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.components.ToArray())
                {
                    if (!component.destroyed && type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
        }

        // Index among the scene's root objects.
        internal static int RootIndex(Transform t)
        {
            int index = 0;
            foreach (GameObject go in sceneObjects)
            {
                if (ReferenceEquals(go.transformComponent, t))
                {
                    return index;
                }
                if (!go.destroyed && go.transformComponent.parentTransform == null && go.sceneName == t.gameObject.sceneName)
                {
                    index++;
                }
            }
            return -1;
        }
        #endregion
    }
}
