/// <summary>
/// Two kinds of loaded scene: MainMenu is the default 0 and Level is 1.
/// </summary>
public enum LoadedSceneType
{
    MainMenu,
    Level
}
