/// <summary>
/// Marks platforms the generators look up by role instead of by id. NotGeneric is 0, so a plain
/// platform needs no setting.
/// </summary>
public enum GenericLevelPlatformType
{
    NotGeneric,
    Flag,
    RewardCoinBox,
    RewardJigsawBox,
    RewardCollectibleBox,
    RewardRandomBox,
    RewardCharacterBox,

    /// <summary>
    /// A free spot with no platform; ChunkData looks for it among a platform's neighbours.
    /// </summary>
    EMPTY
}
