/// <summary>
/// Store screens with explicit values 0 to 2, so Gacha is the default.
/// </summary>
public enum StoreScreenType
{
    Gacha = 0,
    Lives = 1,
    IAP = 2
}
