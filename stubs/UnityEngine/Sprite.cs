// Stand-in for Unity's UnityEngine.Sprite: blank placeholder art; only the name counts.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // Blank placeholder (Unity makes sprites with Sprite.Create; the loader makes one for an art path).
        public Sprite()
        {
        }
    }
}
