// Stand-in for Unity's UnityEngine.Mesh: blank placeholder art with local bounds (a unit cube at the origin
// unless set).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }

        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }
}
