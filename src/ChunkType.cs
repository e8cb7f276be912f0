/// <summary>
/// Role of a chunk in the older generator. Normal is 0, a plain chunk with no reward.
/// </summary>
public enum ChunkType
{
    Normal,
    First,
    CommonReward,
    FinalReward
}
