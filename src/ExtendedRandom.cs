/// <summary>
/// Random picks beyond UnityEngine.Random, drawing from it so a seeded Random repeats them.
/// </summary>
public static class ExtendedRandom
{
    /// <summary>
    /// Weighted pick: each element wins with its probability over the total. An empty array, or
    /// one whose weights add up to zero or less, gives default(T).
    /// </summary>
    public static T Value<T>(RandomElement<T>[] elements)
    {
        if (elements == null || elements.Length == 0) return default(T);

        int total = 0;
        foreach (RandomElement<T> element in elements)
        {
            // Negative weights count as zero.
            if (element != null && element.probability > 0) total += element.probability;
        }

        if (total <= 0) return default(T);

        // Int Range excludes the end: 0 to total - 1.
        int pick = UnityEngine.Random.Range(0, total);

        foreach (RandomElement<T> element in elements)
        {
            if (element == null || element.probability <= 0) continue;

            if (pick < element.probability) return element.value;
            pick -= element.probability;
        }

        return default(T);
    }
}
