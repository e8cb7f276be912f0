/// <summary>
/// Time units from Miliseconds (0) to Days (4), declared in ascending order of size.
/// </summary>
public enum TimeObjectType
{
    Miliseconds,
    Seconds,
    Minutes,
    Hours,
    Days
}
