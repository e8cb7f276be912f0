// Stand-in for Unity's UnityEngine.Camera: Camera.main and the viewport/world conversions of a plain perspective
// or orthographic camera (field of view or size, aspect); renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_FieldOfView = 60f;

        // A portrait phone screen (1080x1920) unless set.
        [SerializeField]
        private float m_Aspect = 1080f / 1920f;

        [SerializeField]
        private bool m_Orthographic;

        [SerializeField]
        private float m_OrthographicSize = 5f;

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        // The first enabled camera on an active object tagged MainCamera, else any enabled active camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (GameObject go in StandIn.SceneObjects)
                {
                    if (go == null || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (!camera.enabled)
                        {
                            continue;
                        }
                        if (go.CompareTag("MainCamera"))
                        {
                            return camera;
                        }
                        if (any == null)
                        {
                            any = camera;
                        }
                    }
                }
                return any;
            }
        }

        // Viewport x, y in 0..1 across the view; z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeight(position.z);
            float halfWidth = halfHeight * m_Aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight(local.z);
            float halfWidth = halfHeight * m_Aspect;
            if (halfHeight == 0f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        // Half the view's height at this distance in front of the camera.
        private float HalfHeight(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
        }
    }
}
