/// <summary>
/// How a live can be added right now: by an ad, by coins, or not at all.
/// </summary>
public enum AddLiveOption
{
    Ad,
    Coins,
    NoneOfAbove
}
