/// <summary>
/// Continue offer on the game over screen. None is 0, so a missing saved key reads as None.
/// </summary>
public enum ContinueType
{
    None,
    Free,
    Coins,
    Ad
}
