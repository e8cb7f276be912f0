/// <summary>
/// Inherits all of Damagable's behaviour without adding or overriding anything.
/// </summary>
public class Box : Damagable
{
}
