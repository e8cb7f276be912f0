// Stand-in for Unity's UnityEngine.Texture and Texture2D: blank placeholder art (no pixels); only the name counts.
namespace UnityEngine
{
    public class Texture : Object
    {
        // Blank placeholder (the loader makes one for an art path without a file).
        public Texture()
        {
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }
    }
}
