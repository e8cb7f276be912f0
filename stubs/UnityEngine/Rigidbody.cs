// Stand-in for Unity's UnityEngine.Rigidbody: no simulation; its presence on a collider's object (or a parent)
// makes that collider raise trigger contacts (see Physics).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
