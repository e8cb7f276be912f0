/// <summary>
/// Music choices with None as 0, so a default MusicType value is None.
/// </summary>
public enum MusicType
{
    None,
    MainMenu,
    Level
}
