/*
 * Derives the geometry for rolling the character over an edge from a horizontal and a vertical
 * direction: the half-unit step forward, the rotation axis and the pivot. The base vectors are
 * taken once from the transform at construction. Update must run before the derived values are
 * read. Flip time and vertical direction read the keyboard each time they are accessed.
 */
using UnityEngine;
using static UnityEngine.Input;

public class CharacterFlipInfo
{
    // Const and readonly

    const float FastFlipMultiplier = .7f;

    // Variables

    float defaultFlipTime;

    // Life cycle

    public CharacterFlipInfo(Transform transform, float defaultFlipTime)
    {
        this.defaultFlipTime = defaultFlipTime;

        InitialLeft = transform.forward / 2;
        InitialRight = transform.right / 2;
    }

    // Properties

    public bool InvertDirection { get; set; }
    public Vector2Int Direction { get; private set; }

    public Vector3 InitialLeft { get; private set; }
    public Vector3 InitialRight { get; private set; }
    public Vector3 Left { get; private set; }
    public Vector3 Right { get; private set; }
    public Vector3 Forward { get; private set; }
    public Vector3 RotationAxis { get; private set; }
    public Vector3 RotationPivot { get; private set; }
    public float CurrentFlipTime => defaultFlipTime * FlipTimeMultiplier;
    /// <summary>
    /// Holding LeftShift gives 0.7, so a default flip time of 1 s becomes 0.7 s.
    /// </summary>
    public float FlipTimeMultiplier => GetKey(KeyCode.LeftShift) ? FastFlipMultiplier : 1;
    public int CurrentYDirection => GetKey(KeyCode.S) ? -1 : 1;

    // Method

    public void Update(Vector3 position, int horizontalDirection, int verticalDirection)
    {
        // Any value other than 1 becomes 1, so 0 also turns into 1 when inverted.
        if (InvertDirection) horizontalDirection = horizontalDirection == 1 ? -1 : 1;

        Direction = new Vector2Int(horizontalDirection, verticalDirection);

        // A downward direction swaps the side vectors and negates them.
        Left = Direction.y == -1 ? -InitialRight : InitialLeft;
        Right = Direction.y == -1 ? -InitialLeft : InitialRight;

        Forward = Direction.x == -1 ? Left : Right;
        RotationAxis = Direction.x == -1 ? Right : -Left;
        // For example, with x = 1 and y = 1 the pivot is position + InitialRight + 0.25 up, which
        // is the edge on the right side.
        RotationPivot = position + (Direction.x == -1 ? Left : Right) + Vector3.up * .25f * Direction.y;
    }
}
