// Stand-in for Unity's UnityEngine.CapsuleCollider: center, radius, height and axis (0 x, 1 y, 2 z);
// hit tests use the box around the capsule.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        Vector3 centerValue = Vector3.zero;
        float radiusValue = 0.5f;
        float heightValue = 2f;
        int directionValue = 1;

        public Vector3 center
        {
            get { return centerValue; }
            set { centerValue = value; }
        }

        public float radius
        {
            get { return radiusValue; }
            set { radiusValue = value; }
        }

        public float height
        {
            get { return heightValue; }
            set { heightValue = value; }
        }

        public int direction
        {
            get { return directionValue; }
            set { directionValue = value; }
        }

        internal override void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = centerValue;
            float diameter = radiusValue * 2f;
            float length = System.Math.Max(heightValue, diameter);
            // Raycasts against this box hit near the rounded ends, where Unity tests the true
            // capsule shape and would miss.
            size = new Vector3(directionValue == 0 ? length : diameter, directionValue == 1 ? length : diameter,
                directionValue == 2 ? length : diameter);
        }
    }
}
