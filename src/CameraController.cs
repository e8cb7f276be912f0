using Cinemachine;
using UnityEngine;

/// <summary>
/// The game camera: gives access to the camera and its Cinemachine confiner and framing
/// transposer, and shakes the camera. Following the block is the Cinemachine camera's part.
/// References left empty are looked up in this object and its children on first use.
/// </summary>
public class CameraController : Singleton<CameraController>
{
    #region Variables

    [SerializeField] private Camera targetCamera;
    [SerializeField] private CinemachineVirtualCamera virtualCamera;
    [SerializeField] private CinemachineConfiner confiner;
    [SerializeField] private CinemachineFramingTransposer framingTransposer;

    private CameraShakeSettings shake;
    private float shakeTime;
    private CameraShakeSettings additiveShake;

    // The offset now applied to the camera, removed before the next one is applied.
    private Vector3 appliedOffset;
    private Transform shakenTransform;

    // Its own generator, so shakes do not change the game's UnityEngine.Random sequence.
    private readonly System.Random shakeRandom = new System.Random(0);

    #endregion

    #region Properties

    public Camera Camera
    {
        get
        {
            if (targetCamera == null) targetCamera = GetComponentInChildren<Camera>(true);
            if (targetCamera == null) targetCamera = Camera.main;
            return targetCamera;
        }
    }

    public CinemachineConfiner Confiner
    {
        get
        {
            if (confiner == null) confiner = GetComponentInChildren<CinemachineConfiner>(true);
            return confiner;
        }
    }

    public CinemachineFramingTransposer FramingTransposer
    {
        get
        {
            if (framingTransposer == null && virtualCamera != null) framingTransposer = virtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
            if (framingTransposer == null) framingTransposer = GetComponentInChildren<CinemachineFramingTransposer>(true);
            return framingTransposer;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Shakes the camera for settings.duration seconds, fading from settings.strength to nothing.
    /// A new shake replaces the one running.
    /// </summary>
    public void Shake(CameraShakeSettings settings)
    {
        if (settings == null) return;

        shake = settings;
        shakeTime = 0f;
    }

    /// <summary>
    /// Shakes the camera at settings.strength until EndAdditiveShake, on top of any Shake.
    /// </summary>
    public void StartAdditiveShake(CameraShakeSettings settings)
    {
        additiveShake = settings;
    }

    public void EndAdditiveShake()
    {
        additiveShake = null;
    }

    private void Update()
    {
        float strength = 0f;

        if (shake != null)
        {
            shakeTime += Time.deltaTime;

            if (shakeTime >= shake.duration) shake = null;
            else strength += shake.strength * (1f - shakeTime / shake.duration);
        }

        if (additiveShake != null) strength += additiveShake.strength;

        Vector3 offset = Vector3.zero;
        if (strength > 0f)
        {
            offset = new Vector3(RandomSigned(), RandomSigned(), 0f) * strength;
        }

        ApplyOffset(offset);
    }

    private void OnDisable()
    {
        ApplyOffset(Vector3.zero);
    }

    /// <summary>
    /// Moves the camera by the change of offset, so the camera ends where it was once the shake is
    /// over.
    /// </summary>
    private void ApplyOffset(Vector3 offset)
    {
        if (offset == appliedOffset) return;

        if (shakenTransform == null)
        {
            Camera shakenCamera = Camera;
            if (shakenCamera == null) return;
            shakenTransform = shakenCamera.transform;
        }

        shakenTransform.localPosition += offset - appliedOffset;
        appliedOffset = offset;
    }

    private float RandomSigned()
    {
        return (float)(shakeRandom.NextDouble() * 2.0 - 1.0);
    }

    #endregion
}
