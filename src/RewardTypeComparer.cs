/*
 * Sorts reward types into a fixed order: Jigsaw, CollectionItem, MountainCharacter, Coins, Random.
 * A type missing from the table makes the dictionary lookup in Compare throw.
 */
using System.Collections.Generic;

public class RewardTypeComparer : IComparer<RewardType>
{
    static readonly Dictionary<RewardType, int> order = new Dictionary<RewardType, int>
    {
        { RewardType.Jigsaw, 0 },
        { RewardType.CollectionItem, 1 },
        { RewardType.MountainCharacter, 2 },
        { RewardType.Coins, 3 },
        { RewardType.Random, 4 }
    };

    public int Compare(RewardType x, RewardType y) =>
        order[x].CompareTo(order[y]);
}
