// Stand-in for Unity's UnityEngine.PlayerPrefs: ints and strings kept in memory; written to
// StandIn.PrefsFile (JSON) on Save when the host gives a file.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each key holds one value: int or string (reading it as another type gives the default, as Unity).
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        // Writes the prefs to StandIn.PrefsFile as {"ints":{..},"strings":{..}}; nothing without a file.
        public static void Save()
        {
            string file = StandIn.PrefsFile;
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
            SortedDictionary<string, string> strings = new SortedDictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (pair.Value is int i)
                {
                    ints[pair.Key] = i;
                }
                else
                {
                    strings[pair.Key] = (string)pair.Value;
                }
            }
            Dictionary<string, object> document = new Dictionary<string, object>
            {
                { "ints", ints }, { "strings", strings }
            };
            string directory = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(directory);
            File.WriteAllText(file, JsonSerializer.Serialize(document, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Replaces the prefs in memory with the file's content (none when the file is missing).
        internal static void Load(string file)
        {
            values.Clear();
            if (!File.Exists(file))
            {
                return;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement root = document.RootElement;
                JsonElement section;
                if (root.TryGetProperty("ints", out section))
                {
                    foreach (JsonProperty property in section.EnumerateObject())
                    {
                        values[property.Name] = property.Value.GetInt32();
                    }
                }
                if (root.TryGetProperty("strings", out section))
                {
                    foreach (JsonProperty property in section.EnumerateObject())
                    {
                        values[property.Name] = property.Value.GetString();
                    }
                }
            }
        }

        // Stand-in internals: StandIn.Reset empties the prefs.
        internal static void Clear()
        {
            values.Clear();
        }
    }
}
