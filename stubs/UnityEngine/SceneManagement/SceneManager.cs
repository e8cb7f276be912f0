// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: LoadScene builds a scene the host registered
// (StandIn.RegisterScene) at the end of the frame; sceneLoaded is raised after the new objects' Awake/OnEnable.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Unloads every object not kept by DontDestroyOnLoad (LoadSceneMode.Single).
        public static void LoadScene(string sceneName)
        {
            StandIn.RequestSceneLoad(sceneName);
        }

        internal static void RaiseSceneLoaded(string sceneName, LoadSceneMode mode)
        {
            UnityAction<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler == null)
            {
                return;
            }
            foreach (System.Delegate listener in handler.GetInvocationList())
            {
                try
                {
                    ((UnityAction<Scene, LoadSceneMode>)listener)(new Scene(sceneName), mode);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearListeners()
        {
            sceneLoaded = null;
        }
    }
}
