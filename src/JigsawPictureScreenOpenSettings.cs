/// <summary>
/// Two ways of leaving the jigsaw picture screen: CloseButton is 0 and HomeButton is 1.
/// </summary>
public enum JigsawPictureScreenOpenSettings
{
    CloseButton,
    HomeButton
}
