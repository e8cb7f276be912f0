/// <summary>
/// The layout axis for a rect group: Horizontal is the default 0 and Vertical is 1.
/// </summary>
public enum RectGroupOrientation
{
    Horizontal,
    Vertical
}
