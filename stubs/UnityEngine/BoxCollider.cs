// Stand-in for Unity's UnityEngine.BoxCollider: a box of the given center and size in local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        Vector3 centerValue = Vector3.zero;
        Vector3 sizeValue = Vector3.one;

        public Vector3 center
        {
            get { return centerValue; }
            set { centerValue = value; }
        }

        public Vector3 size
        {
            get { return sizeValue; }
            set { sizeValue = value; }
        }

        internal override void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = centerValue;
            size = sizeValue;
        }
    }
}
