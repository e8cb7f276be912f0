/// <summary>
/// Two indicator styles: Arrow is the default 0 and Hand is 1.
/// </summary>
public enum NextPlayableLevelIndicatorType
{
    Arrow,
    Hand
}
