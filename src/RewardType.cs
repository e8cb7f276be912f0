/// <summary>
/// Reward kinds run from 0 to 4, with None set apart at 1000, so the default value 0 is Random, not
/// None.
/// </summary>
public enum RewardType
{
    Random = 0,
    Coins = 1,
    CollectionItem = 2,
    Jigsaw = 3,
    MountainCharacter = 4,
    None = 1000
}
