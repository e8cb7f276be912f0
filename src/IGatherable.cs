/// <summary>
/// An item the character collects by touching it.
/// </summary>
public interface IGatherable
{
    void Pickup();
}
