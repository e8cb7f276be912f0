/// <summary>
/// What stopping a tween does, ranging from completing the interpolation and calling back (0) to
/// doing nothing (2).
/// </summary>
public enum TweenStopAction
{
    CompleteInterpolationMakeFinishCallback = 0,
    MakeFinishCallback = 1,
    Nothing = 2
}
