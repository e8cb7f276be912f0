// Stand-in for Unity's UnityEngine.JsonUtility on System.Text.Json: public and [SerializeField] fields of
// [Serializable] classes, nested lists, arrays and serializable classes; enums as ints; vectors as {"x":..}.
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Unity also offers ToJson(obj, prettyPrint) and FromJsonOverwrite; this stub has only the
        /// compact ToJson and the two FromJson forms.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || AssetLoader.ListElementType(type) != null)
            {
                // Unity writes only objects.
                return "{}";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions()))
                {
                    AssetLoader.WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        // A new object with the JSON's fields set (constructor defaults for the rest); null for empty text.
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                {
                    throw new ArgumentException("JSON must represent an object type.");
                }
                object target = AssetLoader.CreatePlain(type);
                AssetLoader.ReadContext context = new AssetLoader.ReadContext { dataMode = false, source = "JsonUtility" };
                return AssetLoader.FillObject(target, document.RootElement, context, 0);
            }
        }
    }
}
