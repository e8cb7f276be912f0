using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: starts the boot scene, steps frames and feeds standard input to the game.
    /// Input lines: key names held together for a frame (e.g. "UpArrow LeftArrow" or "Up Left"), "click path"
    /// (a button, toggle or virtual button at that hierarchy path), "wait seconds",
    /// "background" / "foreground"; "#" starts a comment. At the end of input it prints the scene
    /// and the saved prefs. Prefs persist in a file in the user's data folder; "--fresh" starts
    /// from none.
    /// </summary>
    public static class Program
    {
        // Time given to the boot (its fade and the first scene load) before input is read.
        const float BootTime = 1f;

        public static int Main(string[] args)
        {
            bool fresh = Array.IndexOf(args, "--fresh") >= 0;
            string prefsFile = PrefsFilePath();
            if (fresh && File.Exists(prefsFile)) File.Delete(prefsFile);
            StandIn.PrefsFile = prefsFile;

            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("[scene] " + scene.name);
            Scenes.Register();
            StandIn.StartScene(Scenes.BootScene);
            StandIn.Run(BootTime);

            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try
                {
                    Execute(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[error] " + line + ": " + e);
                }
            }

            PlayerPrefs.Save();
            Console.WriteLine("[end] scene " + StandIn.ActiveSceneName);
            PrintPrefs(prefsFile);
            return 0;
        }

        public static void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "click":
                    Click(argument);
                    break;
                case "wait":
                    StandIn.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "background":
                    StandIn.SendApplicationPause(true);
                    StandIn.Step();
                    break;
                case "foreground":
                    StandIn.SendApplicationPause(false);
                    StandIn.Step();
                    break;
                default:
                    PressKeys(line);
                    break;
            }
        }

        // Holds the keys for one frame, then releases them for one.
        static void PressKeys(string line)
        {
            List<KeyCode> keys = new List<KeyCode>();
            foreach (string name in line.Split(new[] { ' ', '\t', '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                KeyCode key;
                if (!Enum.TryParse(name, true, out key) && !Enum.TryParse(name + "Arrow", true, out key))
                {
                    Console.WriteLine("[input] unknown key or command: " + name);
                    return;
                }
                keys.Add(key);
            }
            StandIn.HoldKeys(keys.ToArray());
            StandIn.Step();
            StandIn.HoldKeys();
            StandIn.Step();
        }

        // Presses the button or toggle at the path as a tap would, or holds a virtual button down
        // for a frame; then one frame passes.
        static void Click(string path)
        {
            GameObject go = StandIn.Find(path);
            if (go == null)
            {
                Console.WriteLine("[click] nothing at " + path);
                return;
            }
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            IPointerDownHandler pointer = go.GetComponent<IPointerDownHandler>();
            bool pressed;
            if (button != null) pressed = button.Press();
            else if (toggle != null) pressed = toggle.Press();
            else if (pointer != null && go.activeInHierarchy)
            {
                PointerEventData data = new PointerEventData(null);
                pointer.OnPointerDown(data);
                StandIn.Step();
                IPointerUpHandler up = go.GetComponent<IPointerUpHandler>();
                if (up != null) up.OnPointerUp(data);
                pressed = true;
            }
            else
            {
                Console.WriteLine("[click] nothing to press at " + path);
                return;
            }
            if (!pressed) Console.WriteLine("[click] " + path + " does not take input now");
            StandIn.Step();
        }

        // The prefs file in the user's data folder.
        static string PrefsFilePath()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(folder)) folder = Path.GetTempPath();
            return Path.Combine(folder, "BlockClimbExample", "PlayerPrefs.json");
        }

        static void PrintPrefs(string file)
        {
            Console.WriteLine("[end] prefs " + file);
            if (!File.Exists(file)) return;
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                SortedDictionary<string, string> prefs = new SortedDictionary<string, string>(StringComparer.Ordinal);
                foreach (JsonProperty section in document.RootElement.EnumerateObject())
                {
                    foreach (JsonProperty pref in section.Value.EnumerateObject()) prefs[pref.Name] = pref.Value.ToString();
                }
                foreach (KeyValuePair<string, string> pref in prefs) Console.WriteLine("  " + pref.Key + " = " + pref.Value);
            }
        }
    }
}
