using System.Collections.Generic;

/// <summary>
/// Deals the given elements in random order without repeats; when all have been dealt, the
/// elements are shuffled again and dealing starts over, never with the element dealt last. Uses
/// UnityEngine.Random, so a seeded Random gives the same order.
/// </summary>
public class ShuffleList<T>
{
    private readonly List<T> elements;
    private int nextIndex;

    public ShuffleList(IEnumerable<T> elements)
    {
        this.elements = elements != null ? new List<T>(elements) : new List<T>();
        Shuffle();
    }

    /// <summary>
    /// Elements still to deal before the next reshuffle.
    /// </summary>
    public int LeftElements { get { return elements.Count - nextIndex; } }

    /// <summary>
    /// The next element of the current round; default(T) when the list holds no elements.
    /// </summary>
    public T GetNextElement()
    {
        if (elements.Count == 0) return default(T);

        if (nextIndex >= elements.Count)
        {
            T last = elements[elements.Count - 1];
            Shuffle();

            // A new round does not start with the element that ended the last one
            if (elements.Count > 1 && EqualityComparer<T>.Default.Equals(elements[0], last))
            {
                int j = UnityEngine.Random.Range(1, elements.Count);
                elements[0] = elements[j];
                elements[j] = last;
            }
        }

        return elements[nextIndex++];
    }

    /// <summary>
    /// A copy of all the elements in the current shuffled order.
    /// </summary>
    public List<T> GetList()
    {
        return new List<T>(elements);
    }

    /// <summary>
    /// Fisher-Yates shuffle; starts a new round.
    /// </summary>
    private void Shuffle()
    {
        for (int i = elements.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = elements[i];
            elements[i] = elements[j];
            elements[j] = temp;
        }

        nextIndex = 0;
    }
}
