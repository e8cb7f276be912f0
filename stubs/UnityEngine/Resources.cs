// Stand-in for Unity's UnityEngine.Resources: Load reads <StandIn.ResourcesRoot>/<path>.json (or .txt) once per path
// (see AssetLoader for the data format); art without a file is a blank placeholder; other missing assets are null.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetLoader.Load(path, systemTypeInstance);
        }
    }
}
