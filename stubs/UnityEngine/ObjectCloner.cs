// Stand-in engine internals for Unity's Object.Instantiate: a deep copy of a GameObject hierarchy and its components.
// Fields are copied as Unity serializes them (scripts: public or [SerializeField]; stand-in components: all their
// state); references into the copied hierarchy point at the copies, other references (assets, outside objects)
// are kept; [Serializable] classes, arrays and lists are copied; UnityEvents keep their persistent calls
// (targets re-pointed), not their runtime listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Builds the copies for Instantiate in two passes. CloneHierarchy creates every object and
    /// component and records each source-to-copy pair in one reference map. CopyFields then fills
    /// the fields through TryCopyValue, which uses that map to point references at the copies. Only
    /// after placement are the new components handed to LifeCycle.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly standInAssembly = typeof(Object).Assembly;
        static readonly Type unityEventBaseType = standInAssembly.GetType("UnityEngine.Events.UnityEventBase");
        /// <summary>
        /// Nesting is cut off after 32 levels here, whereas Unity's serializer limits nested
        /// [Serializable] classes to a depth of 10.
        /// </summary>
        const int MaxDepth = 32;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if (original is Component component)
            {
                sourceRoot = component.gameObject;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (sourceRoot == null)
            {
                Object copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            LifeCycle.BeginDefer();
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                GameObject cloneRoot = CloneHierarchy(sourceRoot, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                    if (pair.Key is Behaviour sourceBehaviour)
                    {
                        ((Behaviour)pair.Value).enabledFlag = sourceBehaviour.enabledFlag;
                    }
                }
                cloneRoot.name = sourceRoot.name + "(Clone)";
                Place(cloneRoot.transform, sourceRoot.transform, parent, worldSpace, position, rotation);
                // Components are added only now, so Awake sees every field set and the final place.
                foreach (KeyValuePair<Component, Component> pair in pairs)
                {
                    LifeCycle.ComponentAdded(pair.Value);
                }
            }
            finally
            {
                LifeCycle.EndDefer();
            }
            return (Object)map[original];
        }

        // The copies of the objects and components, without field values yet.
        static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            Transform sourceTransform = source.transformComponent;
            GameObject clone = new GameObject(source.name, sourceTransform is RectTransform);
            clone.activeSelfFlag = source.activeSelfFlag;
            clone.tag = source.tag;
            clone.layer = source.layer;
            LifeCycle.Register(clone);
            map[source] = clone;
            Transform cloneTransform = clone.transformComponent;
            map[sourceTransform] = cloneTransform;
            cloneTransform.localPositionValue = sourceTransform.localPositionValue;
            cloneTransform.localRotationValue = sourceTransform.localRotationValue;
            cloneTransform.localScaleValue = sourceTransform.localScaleValue;
            if (sourceTransform is RectTransform sourceRect)
            {
                ((RectTransform)cloneTransform).CopyLayoutFrom(sourceRect);
            }
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component copy = (Component)CreateInstance(component.GetType());
                copy.owner = clone;
                copy.isAsset = clone.isAsset;
                clone.components.Add(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (Transform child in sourceTransform.children)
            {
                if (child.gameObject.destroyed)
                {
                    continue;
                }
                GameObject childClone = CloneHierarchy(child.gameObject, map, pairs);
                childClone.transformComponent.parentTransform = cloneTransform;
                cloneTransform.children.Add(childClone.transformComponent);
            }
            return clone;
        }

        // Instantiate's placement: a position and rotation are world values; a parent alone keeps the local values;
        // otherwise the original's world pose is kept.
        static void Place(Transform clone, Transform source, Transform parent, bool worldSpace, Vector3? position,
            Quaternion? rotation)
        {
            if (position.HasValue)
            {
                clone.SetParent(parent, false);
                clone.position = position.Value;
                clone.rotation = rotation.Value;
            }
            else if (parent != null && !worldSpace)
            {
                clone.SetParent(parent, false);
            }
            else
            {
                clone.localPosition = source.position;
                clone.localRotationValue = source.rotation;
                clone.localScaleValue = source.lossyScale;
                clone.SetParent(parent, true);
            }
        }

        static object CreateInstance(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Copies the serialized fields of source (and its base classes, below the stand-in's own base classes).
        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                bool standIn = t.Assembly == standInAssembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field, standIn))
                    {
                        continue;
                    }
                    object copy;
                    if (TryCopyValue(field.GetValue(source), field.FieldType, map, depth, out copy))
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(object);
        }

        // Scripts: public or [SerializeField], not [NonSerialized], not readonly; stand-in types: all their fields.
        static bool IsSerialized(FieldInfo field, bool standIn)
        {
            if (field.IsInitOnly && !standIn || field.IsLiteral || typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            if (standIn)
            {
                return true;
            }
            if (field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
        }

        // The copy of a field value; false when the value is not serialized (the new object keeps its own).
        static bool TryCopyValue(object value, Type declaredType, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = value;
            // A null reference field stays null in the copy here, whereas Unity's serializer gives
            // a null field of a [Serializable] class, array or List a new empty value in the
            // clone.
            if (value == null)
            {
                return !declaredType.IsValueType;
            }
            Type type = value.GetType();
            if (value is Object unityObject)
            {
                object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return true;
            }
            // Every struct value is copied whole here, including [NonSerialized] fields and
            // structs without [Serializable], whereas Unity leaves such fields with the new
            // object's own values.
            if (type.IsValueType)
            {
                // Structs (Vector3, Color...) are values; a struct holding references is copied field by field.
                if (depth < MaxDepth && HasReferenceFields(type))
                {
                    object boxed = RuntimeHelpers.GetUninitializedObject(type);
                    CopyAllFields(value, boxed, map, depth + 1);
                    copy = boxed;
                }
                return true;
            }
            if (depth >= MaxDepth || declaredType == typeof(object) && !(value is IList))
            {
                return false;
            }
            // An object reached twice maps to a single copy here, so shared references and cycles
            // carry over, whereas Unity serializes plain [Serializable] class fields inline, so
            // two fields sharing one instance get separate instances in the clone.
            object seen;
            if (map.TryGetValue(value, out seen))
            {
                copy = seen;
                return true;
            }
            if (type.IsArray)
            {
                Array array = (Array)value;
                Type elementType = type.GetElementType();
                Array arrayCopy = Array.CreateInstance(elementType, array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    if (TryCopyValue(array.GetValue(i), elementType, map, depth + 1, out element))
                    {
                        arrayCopy.SetValue(element, i);
                    }
                }
                copy = arrayCopy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                IList listCopy = (IList)Activator.CreateInstance(type);
                map[value] = listCopy;
                foreach (object item in (IList)value)
                {
                    object element;
                    listCopy.Add(TryCopyValue(item, elementType, map, depth + 1, out element) ? element : null);
                }
                copy = listCopy;
                return true;
            }
            if (unityEventBaseType != null && unityEventBaseType.IsAssignableFrom(type))
            {
                copy = CopyUnityEvent(value, map, depth);
                return true;
            }
            if (type.Assembly == standInAssembly || type.IsDefined(typeof(SerializableAttribute), false) && !IsFrameworkType(type))
            {
                object instance = CreateInstance(type);
                map[value] = instance;
                CopyFields(value, instance, map, depth + 1);
                copy = instance;
                return true;
            }
            return false;
        }

        // A new event of the same type with copies of the persistent calls only (targets re-pointed).
        static object CopyUnityEvent(object source, Dictionary<object, object> map, int depth)
        {
            object copy = CreateInstance(source.GetType());
            map[source] = copy;
            FieldInfo calls = unityEventBaseType.GetField("persistentCalls", BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic);
            if (calls != null)
            {
                object callsCopy;
                if (TryCopyValue(calls.GetValue(source), calls.FieldType, map, depth + 1, out callsCopy))
                {
                    calls.SetValue(copy, callsCopy);
                }
            }
            return copy;
        }

        // .NET's own types (Dictionary, HashSet...) are not serialized by Unity even when marked [Serializable].
        static bool IsFrameworkType(Type type)
        {
            return type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System."));
        }

        static bool HasReferenceFields(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.FieldType.IsValueType && field.FieldType != typeof(string))
                {
                    return true;
                }
            }
            return false;
        }

        static void CopyAllFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic))
            {
                object copy;
                if (TryCopyValue(field.GetValue(source), field.FieldType, map, depth, out copy))
                {
                    field.SetValue(target, copy);
                }
            }
        }
    }
}
