/// <summary>
/// Serializable pairing of a reward type with an integer probability value.
/// </summary>
[System.Serializable]
public class RewardTypeProbability
{
    public RewardType type;
    public int probability;
}
