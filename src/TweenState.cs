/// <summary>
/// Tween states with explicit values; Running is 0 and so is the default.
/// </summary>
public enum TweenState
{
    Running = 0,
    Paused = 1,
    Stopped = 2
}
