/// <summary>
/// Two level kinds; Basic is 0 and so is the default value, and Tutorial is 1.
/// </summary>
public enum LevelType
{
    Basic,
    Tutorial
}
