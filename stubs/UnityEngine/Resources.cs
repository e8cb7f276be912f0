// Stand-in for Unity's UnityEngine.Resources: Load reads <StandIn.ResourcesRoot>/<path>.json (or .txt) once per path
// (see AssetLoader for the data format); art without a file is a blank placeholder; other missing assets are null.
namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return AssetLoader.Load(path, typeof(T)) as T;
        }
    }
}
