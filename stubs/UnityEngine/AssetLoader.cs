// Stand-in for Unity's asset database behind Resources.Load (internal): reads the JSON data files under
// StandIn.ResourcesRoot into TextAssets, ScriptableObjects, prefabs and placeholder art, once per path;
// also the field reading and writing JsonUtility shares (Unity's serialization rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        // Where a read happens: data files (warn about mistakes, '#' references inside a prefab, properties
        // settable) or JsonUtility (fields only, unknown keys ignored).
        internal class ReadContext
        {
            public bool dataMode;
            public string source;
            public GameObject prefabRoot;
        }

        private enum AssetKind
        {
            Text,
            Data,
            Prefab,
            Art
        }

        private const int MaxDepth = 10;

        // Loaded assets by kind and path.
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        private static readonly Dictionary<Type, List<FieldInfo>> fieldsByType = new Dictionary<Type, List<FieldInfo>>();

        static AssetLoader()
        {
            StandIn.OnReset += Clear;
        }

        internal static void Clear()
        {
            cache.Clear();
        }

        #region Loading

        internal static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            path = path.Replace('\\', '/').Trim('/');
            AssetKind kind = KindOf(type);
            string key = (kind == AssetKind.Art ? type.FullName : kind.ToString()) + "|" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = LoadAsset(path, type, kind, key);
            }
            return Pick(asset, type, path);
        }

        // The asset, or the component of the type on a prefab's root; null when it is not of the type.
        private static Object Pick(Object asset, Type type, string path)
        {
            if (asset == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                Component component = go.GetComponent(type);
                if (component == null)
                {
                    Debug.LogWarning("Resources.Load: prefab '" + path + "' has no " + type.Name + " on its root.");
                }
                return component;
            }
            Debug.LogWarning("Resources.Load: '" + path + "' is a " + asset.GetType().Name + ", not a " + type.Name + ".");
            return null;
        }

        private static AssetKind KindOf(Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return AssetKind.Text;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return AssetKind.Data;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                return AssetKind.Prefab;
            }
            return AssetKind.Art;
        }

        private static Object LoadAsset(string path, Type type, AssetKind kind, string key)
        {
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (kind == AssetKind.Text)
            {
                // Only a file named after the path with .txt is looked for, unlike Unity, which
                // also loads .json, .bytes, .csv, .xml and its other text extensions as a
                // TextAsset.
                string textFile = FindFile(path, ".txt");
                if (textFile == null)
                {
                    return null;
                }
                TextAsset text;
                using (StandIn.AssetScope())
                {
                    text = new TextAsset(File.ReadAllText(textFile));
                    text.name = assetName;
                }
                cache[key] = text;
                return text;
            }

            // Unity's Resources.Load gives null when no asset is at the path; here every path
            // asked for with an art type (anything not a TextAsset, ScriptableObject, GameObject
            // or Component) yields a new blank object, so such a load never comes back null.
            if (kind == AssetKind.Art)
            {
                // Art has no file: a blank placeholder named after the path.
                Object placeholder = CreateArt(type, assetName);
                cache[key] = placeholder;
                return placeholder;
            }
            string file = FindFile(path, ".json");
            if (file == null)
            {
                return null;
            }

            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(File.ReadAllText(file));
            }
            catch (JsonException e)
            {
                Debug.LogError("Resources.Load: '" + path + "' is not valid JSON: " + e.Message);
                return null;
            }
            using (document)
            {
                JsonElement root = document.RootElement;
                if (root.ValueKind != JsonValueKind.Object)
                {
                    Debug.LogError("Resources.Load: '" + path + "' must hold a JSON object.");
                    return null;
                }
                ReadContext context = new ReadContext { dataMode = true, source = path };
                return kind == AssetKind.Data
                    ? LoadScriptableObject(root, assetName, type, key, context)
                    : LoadPrefab(root, assetName, key, context);
            }
        }

        private static Object LoadScriptableObject(JsonElement root, string assetName, Type type, string key, ReadContext context)
        {
            ScriptableObject asset;
            using (StandIn.AssetScope())
            {
                asset = ScriptableObject.CreateInstance(type);
                if (asset == null)
                {
                    return null;
                }
                asset.name = assetName;
                // Cached before its fields are read, so references back to it resolve to it.
                cache[key] = asset;
                FillObject(asset, root, context, 0);
                FixNulls(asset, 0);
            }
            return asset;
        }

        #endregion

        #region Prefabs

        private struct PendingFields
        {
            public Component component;
            public JsonElement fields;
        }

        private static Object LoadPrefab(JsonElement root, string assetName, string key, ReadContext context)
        {
            GameObject prefab;
            using (StandIn.AssetScope())
            {
                List<PendingFields> pending = new List<PendingFields>();
                List<Component> created = new List<Component>();
                prefab = BuildGameObject(root, null, assetName, pending, created, context);
                // Cached before the fields are read, so references back to it resolve to it.
                cache[key] = prefab;
                context.prefabRoot = prefab;
                // Fields after the whole hierarchy exists, so '#' references find every object.
                foreach (PendingFields p in pending)
                {
                    FillObject(p.component, p.fields, context, 0);
                }
                foreach (Component component in created)
                {
                    FixNulls(component, 0);
                }
            }
            return prefab;
        }

        private static GameObject BuildGameObject(JsonElement data, GameObject parent, string defaultName,
            List<PendingFields> pending, List<Component> created, ReadContext context)
        {
            string name = defaultName;
            JsonElement value;
            if (data.TryGetProperty("name", out value) && value.ValueKind == JsonValueKind.String)
            {
                name = value.GetString();
            }
            bool rect = data.TryGetProperty("rect", out value) && value.ValueKind == JsonValueKind.Object;
            GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            string where = context.source + (parent == null ? "" : " (" + name + ")");
            bool active = true;
            foreach (JsonProperty property in data.EnumerateObject())
            {
                try
                {
                    active &= ReadGameObjectKey(go, property, context, where);
                }
                catch (Exception e) when (e is InvalidOperationException || e is FormatException)
                {
                    Debug.LogWarning("Resources.Load: " + where + ": cannot read '" + property.Name + "' (" + e.Message + ").");
                }
            }
            if (data.TryGetProperty("components", out value) && value.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement entry in value.EnumerateArray())
                {
                    AddComponent(go, entry, pending, created, where);
                }
            }
            if (data.TryGetProperty("children", out value) && value.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    BuildGameObject(child, go, "GameObject", pending, created, context);
                }
            }
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        // One GameObject key of a prefab; returns false for "active": false.
        private static bool ReadGameObjectKey(GameObject go, JsonProperty property, ReadContext context, string where)
        {
            JsonElement v = property.Value;
            switch (property.Name)
            {
                case "name":
                case "children":
                case "components":
                    break;
                case "active":
                    return v.ValueKind != JsonValueKind.False;
                case "tag":
                    go.tag = v.GetString();
                    break;
                case "layer":
                    go.layer = v.GetInt32();
                    break;
                case "localPosition":
                    go.transform.localPosition = (Vector3)ReadValue(v, typeof(Vector3), Vector3.zero, context, 0, where);
                    break;
                case "rect":
                    FillObject(go.transform, v, context, 0);
                    break;
                default:
                    Debug.LogWarning("Resources.Load: " + where + ": unknown GameObject key '" + property.Name + "'.");
                    break;
            }
            return true;
        }

        private static void AddComponent(GameObject go, JsonElement entry, List<PendingFields> pending, List<Component> created, string where)
        {
            JsonElement typeName;
            if (entry.ValueKind != JsonValueKind.Object || !entry.TryGetProperty("type", out typeName) || typeName.ValueKind != JsonValueKind.String)
            {
                Debug.LogWarning("Resources.Load: " + where + ": a component needs a \"type\".");
                return;
            }
            Type type = FindType(typeName.GetString(), typeof(Component));
            if (type == null)
            {
                Debug.LogWarning("Resources.Load: " + where + ": no component type named '" + typeName.GetString() + "'.");
                return;
            }
            Component component = go.AddComponent(type);
            created.Add(component);
            foreach (JsonProperty property in entry.EnumerateObject())
            {
                if (property.Name == "fields")
                {
                    if (property.Value.ValueKind == JsonValueKind.Object)
                    {
                        pending.Add(new PendingFields { component = component, fields = property.Value });
                    }
                }
                else if (property.Name != "type")
                {
                    Debug.LogWarning("Resources.Load: " + where + ": unknown component key '" + property.Name + "' on " + type.Name + ".");
                }
            }
        }

        // '#' is the prefab root, '#A/B' a child path; the object picked by the wanted type.
        private static Object ResolveInPrefab(string reference, Type type, ReadContext context, string where)
        {
            if (context.prefabRoot == null)
            {
                Debug.LogWarning("Resources.Load: " + where + ": '" + reference + "' points into a prefab, but this is not one.");
                return null;
            }
            GameObject go = context.prefabRoot;
            string path = reference.Substring(1).Trim('/');
            if (path.Length > 0)
            {
                foreach (string part in path.Split('/'))
                {
                    GameObject next = null;
                    for (int i = 0; i < go.transform.childCount; i++)
                    {
                        Transform child = go.transform.GetChild(i);
                        if (child.name == part)
                        {
                            next = child.gameObject;
                            break;
                        }
                    }
                    if (next == null)
                    {
                        Debug.LogWarning("Resources.Load: " + where + ": no child '" + part + "' for '" + reference + "'.");
                        return null;
                    }
                    go = next;
                }
            }
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type);
                if (component == null || !type.IsInstanceOfType(component))
                {
                    Debug.LogWarning("Resources.Load: " + where + ": '" + reference + "' has no " + type.Name + ".");
                    return null;
                }
                return component;
            }
            Debug.LogWarning("Resources.Load: " + where + ": '" + reference + "' cannot give a " + type.Name + ".");
            return null;
        }

        #endregion

        #region Reading values

        // Sets the object's keys: serialized fields (public or [SerializeField], base classes too); in data
        // files also public settable properties. Returns the object (boxed structs are filled in place).
        internal static object FillObject(object target, JsonElement data, ReadContext context, int depth)
        {
            Type type = target.GetType();
            string where = context.source + " (" + type.Name + ")";
            if (data.ValueKind != JsonValueKind.Object)
            {
                if (context.dataMode)
                {
                    Debug.LogWarning("Resources.Load: " + where + ": expected a JSON object, got " + data.ValueKind + ".");
                }
                return target;
            }
            foreach (JsonProperty property in data.EnumerateObject())
            {
                FieldInfo field = FindField(type, property.Name);
                if (field != null)
                {
                    object current = field.GetValue(target);
                    object value;
                    if (TryRead(property.Value, field.FieldType, current, context, depth + 1, where + "." + property.Name, out value))
                    {
                        field.SetValue(target, value);
                    }
                    continue;
                }
                PropertyInfo setter = context.dataMode ? FindSettableProperty(type, property.Name) : null;
                if (setter != null)
                {
                    object current = setter.CanRead ? setter.GetValue(target) : null;
                    object value;
                    if (TryRead(property.Value, setter.PropertyType, current, context, depth + 1, where + "." + property.Name, out value))
                    {
                        setter.SetValue(target, value);
                    }
                    continue;
                }
                if (context.dataMode)
                {
                    Debug.LogWarning("Resources.Load: " + where + ": unknown key '" + property.Name + "'.");
                }
            }
            return target;
        }

        private static bool TryRead(JsonElement data, Type type, object current, ReadContext context, int depth, string where, out object value)
        {
            try
            {
                value = ReadValue(data, type, current, context, depth, where);
                return true;
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                if (context.dataMode)
                {
                    Debug.LogWarning("Resources.Load: " + where + ": cannot read " + data.ValueKind + " as " + type.Name + " (" + e.Message + ").");
                }
                value = null;
                return false;
            }
        }

        // One JSON value as the type; current is the field's value before (kept for keys the data omits).
        internal static object ReadValue(JsonElement data, Type type, object current, ReadContext context, int depth, string where)
        {
            if (type == typeof(string))
            {
                return data.ValueKind == JsonValueKind.String ? data.GetString() : data.GetRawText();
            }
            if (type == typeof(bool))
            {
                return data.GetBoolean();
            }
            if (type.IsEnum)
            {
                if (data.ValueKind == JsonValueKind.String)
                {
                    return Enum.Parse(type, data.GetString(), true);
                }
                return Enum.ToObject(type, data.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return ReadNumber(data, type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return ReadReference(data, type, context, where);
            }
            if (type == typeof(AnimationCurve))
            {
                return ReadCurve(data, where, context);
            }
            Type elementType = ListElementType(type);
            if (elementType != null)
            {
                if (data.ValueKind != JsonValueKind.Array)
                {
                    throw new InvalidOperationException("expected a JSON array");
                }
                IList list = type.IsArray
                    ? (IList)Array.CreateInstance(elementType, data.GetArrayLength())
                    : (IList)Activator.CreateInstance(type);
                int index = 0;
                foreach (JsonElement item in data.EnumerateArray())
                {
                    object element = ReadValue(item, elementType, null, context, depth + 1, where + "[" + index + "]");
                    if (type.IsArray)
                    {
                        list[index] = element;
                    }
                    else
                    {
                        list.Add(element);
                    }
                    index++;
                }
                return list;
            }
            if (data.ValueKind != JsonValueKind.Object || type.IsAbstract || type.IsInterface || IsDictionary(type))
            {
                throw new InvalidOperationException("expected a JSON object for a serializable " + type.Name);
            }
            object target = current != null && current.GetType() == type ? current : CreatePlain(type);
            return FillObject(target, data, context, depth);
        }

        private static object ReadNumber(JsonElement data, Type type)
        {
            if (type == typeof(float))
            {
                return data.GetSingle();
            }
            if (type == typeof(double))
            {
                return data.GetDouble();
            }
            long whole;
            if (data.TryGetInt64(out whole))
            {
                return Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(data.GetDouble(), type, CultureInfo.InvariantCulture);
        }

        // An asset or object reference: '#path' inside the prefab, else a Resources path.
        private static Object ReadReference(JsonElement data, Type type, ReadContext context, string where)
        {
            if (data.ValueKind != JsonValueKind.String)
            {
                throw new InvalidOperationException("a reference is a path string");
            }
            string path = data.GetString();
            if (path.Length == 0)
            {
                return null;
            }
            if (path.StartsWith("#", StringComparison.Ordinal))
            {
                return ResolveInPrefab(path, type, context, where);
            }
            Object found = Load(path, type);
            if (found == null && context.dataMode)
            {
                Debug.LogWarning("Resources.Load: " + where + ": no " + type.Name + " at '" + path + "'.");
            }
            return found;
        }

        // {"keys": [{"time", "value", "inTangent", "outTangent"}]} A key without
        // tangents gets the slopes to its neighbours, so such a curve is straight lines between the keys.
        private static AnimationCurve ReadCurve(JsonElement data, string where, ReadContext context)
        {
            JsonElement keysData;
            if (!data.TryGetProperty("keys", out keysData))
            {
                return new AnimationCurve();
            }
            if (keysData.ValueKind != JsonValueKind.Array)
            {
                throw new InvalidOperationException("a curve's keys are an array");
            }
            List<Keyframe> keys = new List<Keyframe>();
            List<bool> hasIn = new List<bool>();
            List<bool> hasOut = new List<bool>();
            foreach (JsonElement key in keysData.EnumerateArray())
            {
                Keyframe keyframe = new Keyframe();
                bool inGiven = false;
                bool outGiven = false;
                foreach (JsonProperty property in key.EnumerateObject())
                {
                    switch (property.Name)
                    {
                        case "time":
                            keyframe.time = property.Value.GetSingle();
                            break;
                        case "value":
                            keyframe.value = property.Value.GetSingle();
                            break;
                        case "inTangent":
                            keyframe.inTangent = property.Value.GetSingle();
                            inGiven = true;
                            break;
                        case "outTangent":
                            keyframe.outTangent = property.Value.GetSingle();
                            outGiven = true;
                            break;
                        default:
                            if (context.dataMode)
                            {
                                Debug.LogWarning("Resources.Load: " + where + ": unknown curve key field '" + property.Name + "'.");
                            }
                            break;
                    }
                }
                keys.Add(keyframe);
                hasIn.Add(inGiven);
                hasOut.Add(outGiven);
            }
            for (int i = 0; i < keys.Count; i++)
            {
                Keyframe k = keys[i];
                if (!hasIn[i])
                {
                    k.inTangent = i > 0 ? Slope(keys[i - 1], keys[i]) : 0f;
                }
                if (!hasOut[i])
                {
                    k.outTangent = i < keys.Count - 1 ? Slope(keys[i], keys[i + 1]) : 0f;
                }
                keys[i] = k;
            }
            return new AnimationCurve(keys.ToArray());
        }

        private static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt > 0f ? (b.value - a.value) / dt : 0f;
        }

        #endregion

        #region Unity serialization rules

        // Serialized fields of a type, base class fields first: public or [SerializeField], not static,
        // readonly, const or [NonSerialized].
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (fieldsByType.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    {
                        fields.Add(field);
                    }
                }
            }
            fieldsByType[type] = fields;
            return fields;
        }

        // The most derived serialized field of that name.
        private static FieldInfo FindField(Type type, string name)
        {
            List<FieldInfo> fields = SerializedFields(type);
            for (int i = fields.Count - 1; i >= 0; i--)
            {
                if (fields[i].Name == name)
                {
                    return fields[i];
                }
            }
            return null;
        }

        private static PropertyInfo FindSettableProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (property != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }
            return null;
        }

        internal static Type ListElementType(Type type)
        {
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        private static bool IsDictionary(Type type)
        {
            return typeof(IDictionary).IsAssignableFrom(type);
        }

        // A [Serializable] class or struct of the project or the stand-ins (not .NET's own types).
        internal static bool IsCustomSerializable(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false)
                && type.Assembly != typeof(object).Assembly
                && !type.IsAbstract && !type.IsInterface && !type.IsEnum && !type.IsPrimitive
                && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type)
                && !IsDictionary(type);
        }

        // Whether Unity's serializer keeps a field of this type.
        internal static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type) || type == typeof(AnimationCurve) || type == typeof(Bounds))
            {
                return true;
            }
            Type element = ListElementType(type);
            if (element != null)
            {
                return ListElementType(element) == null && IsSerializableType(element);
            }
            return IsCustomSerializable(type);
        }

        // Unity's serializer leaves no serialized string, list, array or serializable class null in an asset.
        internal static void FixNulls(object target, int depth)
        {
            if (target == null || depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                if (!IsSerializableType(type) || typeof(Object).IsAssignableFrom(type))
                {
                    continue;
                }
                object value = field.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                    {
                        value = "";
                    }
                    else if (type.IsArray)
                    {
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    }
                    else if (!type.IsValueType)
                    {
                        value = CreatePlain(type);
                    }
                    field.SetValue(target, value);
                }
                Type element = ListElementType(type);
                if (element != null)
                {
                    if (IsCustomSerializable(element) && !element.IsValueType)
                    {
                        IList list = (IList)value;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null)
                            {
                                list[i] = CreatePlain(element);
                            }
                            FixNulls(list[i], depth + 1);
                        }
                    }
                }
                else if (IsCustomSerializable(type) && !type.IsValueType)
                {
                    FixNulls(value, depth + 1);
                }
            }
        }

        // A new instance through its parameterless constructor (field initializers run), public or not.
        internal static object CreatePlain(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        #endregion

        #region Writing values (JsonUtility.ToJson)

        internal static void WriteObject(Utf8JsonWriter writer, object value, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo field in SerializedFields(value.GetType()))
                {
                    if (!IsSerializableType(field.FieldType) || typeof(UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.GetValue(value), field.FieldType, depth + 1);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            // Only strings and floats are written as JSON values here. Every other field type,
            // including bool, int, enum, list, array and object references, goes through
            // WriteObject and comes out as a JSON object of that value's own serialized fields.
            // JsonUtility instead writes these as JSON booleans, numbers and arrays.
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(float))
            {
                float f = (float)value;
                writer.WriteNumberValue(float.IsNaN(f) || float.IsInfinity(f) ? 0f : f);
            }
            else
            {
                // Unity has no null for serializable classes: a missing one is written with its defaults.
                WriteObject(writer, value ?? CreatePlain(type), depth);
            }
        }

        #endregion

        #region Files and types

        // The file for a Resources path with the extension, if it exists.
        private static string FindFile(string path, string extension)
        {
            string root = StandIn.ResourcesRoot;
            if (string.IsNullOrEmpty(root))
            {
                return null;
            }
            string file = Path.Combine(root, path + extension);
            return File.Exists(file) ? file : null;
        }

        // A type by simple or full name from the game and stand-in assemblies, of the given base type.
        internal static Type FindType(string name, Type baseType)
        {
            string key = baseType.FullName + "|" + name;
            Type found;
            if (typesByName.TryGetValue(key, out found))
            {
                return found;
            }
            found = SearchType(name, baseType);
            if (found != null)
            {
                typesByName[key] = found;
            }
            return found;
        }

        private static Type SearchType(string name, Type baseType)
        {
            Type bySimpleName = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (IsFrameworkAssembly(assembly))
                {
                    continue;
                }
                foreach (Type type in assembly.GetTypes())
                {
                    if (!baseType.IsAssignableFrom(type) || type.IsAbstract)
                    {
                        continue;
                    }
                    if (type.FullName == name)
                    {
                        return type;
                    }
                    if (type.Name == name && bySimpleName == null)
                    {
                        bySimpleName = type;
                    }
                }
            }
            return bySimpleName;
        }

        private static bool IsFrameworkAssembly(Assembly assembly)
        {
            string name = assembly.GetName().Name;
            return name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                || name == "mscorlib" || name == "netstandard" || name.StartsWith("xunit", StringComparison.Ordinal);
        }

        // Placeholder art: a blank object of the type.
        private static Object CreateArt(Type type, string name)
        {
            Object art;
            using (StandIn.AssetScope())
            {
                art = (Object)CreatePlain(type);
                art.name = name;
            }
            return art;
        }

        #endregion
    }
}
