// Stand-in for Cinemachine 2.x: EngineHost moves the main camera to the live virtual camera's Follow target each frame.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };
        public Transform m_Follow;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
    }

    public class CinemachineTransposer : CinemachineComponentBase
    {
    }

    /// <summary>Counts the impulses it was asked for; nothing shakes.</summary>
    public class CinemachineImpulseSource : MonoBehaviour
    {
        internal int impulses;

        public void GenerateImpulse() => impulses++;
    }
}
