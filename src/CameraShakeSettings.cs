using System;

/// <summary>
/// Values of one camera shake. The offset starts at strength (world units) and fades to zero over
/// duration seconds; an additive shake keeps strength until it is ended and ignores duration.
/// </summary>
[Serializable]
public class CameraShakeSettings
{
    public float duration = 0.3f;
    public float strength = 0.1f;
}
