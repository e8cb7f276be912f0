using System;

/// <summary>
/// A value with its weight for ExtendedRandom.Value; the chance of the value is its probability
/// over the sum of all the probabilities.
/// </summary>
[Serializable]
public class RandomElement<T>
{
    public T value;
    public int probability;

    public RandomElement(T value, int probability)
    {
        this.value = value;
        this.probability = probability;
    }
}
