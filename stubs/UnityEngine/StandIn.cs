// Stand-in only (no Unity counterpart): the host's controls over the engine stand-in: scenes registry, frame
// stepping, input, prefs file, resources folder and a full reset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        static string pendingScene;
        static int assetDepth;
        static string prefsFile;

        class Scheduled
        {
            public double due;
            public bool scaled;
            public int frame;
            public Action action;
        }

        // Other stand-in parts clear their static state here.
        public static event Action OnReset;

        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        // null = prefs in memory only. Setting a file replaces the prefs in memory with the file's content (none when
        // it does not exist yet); PlayerPrefs.Save writes it.
        public static string PrefsFile
        {
            get { return prefsFile; }
            set
            {
                prefsFile = value;
                if (!string.IsNullOrEmpty(value))
                {
                    PlayerPrefs.Load(value);
                }
            }
        }

        public static string ActiveSceneName { get; private set; } = "";

        // Every live scene object (not assets), in creation order.
        public static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject go in LifeCycle.sceneObjects)
                {
                    if (!go.destroyed)
                    {
                        list.Add(go);
                    }
                }
                return list;
            }
        }

        // Destroys every object and asset and clears time, keys, prefs (memory; PrefsFile back to null),
        // the scene registry, pending work and the sceneLoaded listeners, then raises OnReset.
        public static void Reset()
        {
            foreach (Object obj in new List<Object>(Object.allObjects))
            {
                obj.destroyed = true;
            }
            Object.allObjects.Clear();
            LifeCycle.Clear();
            Coroutine.running.Clear();
            pendingDestroys.Clear();
            scheduled.Clear();
            sceneBuilders.Clear();
            pendingScene = null;
            assetDepth = 0;
            ActiveSceneName = "";
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Clear();
            prefsFile = null;
            Application.OpenedUrls.Clear();
            Physics.Reset();
            SceneManager.ClearListeners();
            OnReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        // Builds the scene now: objects not kept by DontDestroyOnLoad go, the builder runs, its objects are
        // awoken in creation order, then sceneLoaded is raised.
        public static void StartScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                throw new ArgumentException("No scene registered with the name " + name);
            }
            LoadSceneNow(name);
        }

        // Keys held from the next Step on (no keys: all released).
        public static void HoldKeys(params KeyCode[] keys)
        {
            Input.Hold(keys);
        }

        // A scene object, active or not, by its hierarchy path "Root/Child/Grandchild".
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject go in LifeCycle.sceneObjects)
            {
                if (go.destroyed || go.transformComponent.parentTransform != null || go.name != parts[0])
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform found = go.transformComponent.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        // OnApplicationPause(paused) to every active, enabled MonoBehaviour.
        public static void SendApplicationPause(bool paused)
        {
            foreach (GameObject go in LifeCycle.sceneObjects.ToArray())
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour && !go.destroyed && go.activeInHierarchy)
                    {
                        LifeCycle.SendWithArgument(component, "OnApplicationPause", paused, typeof(bool));
                    }
                }
            }
        }

        #region Frame
        // One frame: time, input, Start, Update, coroutines, scheduled calls, trigger contacts,
        // then the end of frame: pending destroys and a pending scene load. A frame lasts 1/60 s.
        public static void Step()
        {
            Time.Advance(1f / 60f);
            Input.NextFrame();
            LifeCycle.CallStarts();
            LifeCycle.CallUpdates();
            Coroutine.Advance();
            RunScheduled();
            Physics.UpdateTriggers();
            FlushDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        // Steps frames until `seconds` of unscaled time have passed.
        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeAsDouble + seconds - 1e-6;
            while (Time.unscaledTimeAsDouble < end)
            {
                Step();
            }
        }

        // Runs the action at the first Step where unscaledDelay seconds have passed (0 = the next Step).
        internal static void Schedule(float unscaledDelay, Action action)
        {
            scheduled.Add(new Scheduled
            {
                due = Time.unscaledTimeAsDouble + unscaledDelay, scaled = false, frame = Time.frameCount, action = action
            });
        }

        // The same on scaled time (Destroy with a delay).
        internal static void ScheduleScaled(float delay, Action action)
        {
            scheduled.Add(new Scheduled
            {
                due = Time.timeAsDouble + delay, scaled = true, frame = Time.frameCount, action = action
            });
        }

        static void RunScheduled()
        {
            foreach (Scheduled item in scheduled.ToArray())
            {
                double now = item.scaled ? Time.timeAsDouble : Time.unscaledTimeAsDouble;
                if (item.frame < Time.frameCount && now + 1e-6 >= item.due && scheduled.Remove(item))
                {
                    try
                    {
                        item.action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Contains(obj))
            {
                pendingDestroys.Add(obj);
            }
        }

        static void FlushDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object[] queue = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object obj in queue)
                {
                    LifeCycle.DestroyNow(obj);
                }
            }
            LifeCycle.Compact();
        }
        #endregion

        #region Scenes and assets
        internal static void RequestSceneLoad(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        static void LoadSceneNow(string name)
        {
            foreach (GameObject go in LifeCycle.sceneObjects.ToArray())
            {
                if (!go.destroyed && go.transformComponent.parentTransform == null && !go.dontDestroyOnLoad)
                {
                    LifeCycle.DestroyNow(go);
                }
            }
            ActiveSceneName = name;
            LifeCycle.BeginDefer();
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                LifeCycle.EndDefer();
            }
            SceneManager.RaiseSceneLoaded(name, LoadSceneMode.Single);
            // Objects destroyed in the new scene's Awake go before any Start (the end of the loading frame).
            FlushDestroys();
        }

        internal static bool InAssetScope
        {
            get { return assetDepth > 0; }
        }

        // Objects made inside are assets (prefabs, loaded data): no life cycle, not in a scene.
        internal static IDisposable AssetScope()
        {
            assetDepth++;
            return new AssetScopeHandle();
        }

        sealed class AssetScopeHandle : IDisposable
        {
            bool disposed;

            public void Dispose()
            {
                if (!disposed)
                {
                    disposed = true;
                    assetDepth--;
                }
            }
        }
        #endregion
    }
}
