// Stand-in for Unity's UnityEngine.RaycastHit: what a Physics.Raycast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }
}
