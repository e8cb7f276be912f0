// Stand-in for Cinemachine 2's virtual camera, confiner and framing transposer: the settings the scripts set
// are kept; no camera is moved by them.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        // Unity keeps the pipeline components on a hidden child; here they are on the camera's object or
        // below it.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponentInChildren<T>(true);
        }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_YDamping = 1f;
        public float m_ScreenY = 0.5f;
    }

    public class CinemachineConfiner : MonoBehaviour
    {
        public bool m_ConfineScreenEdges = true;
        public float m_Damping;
    }
}
