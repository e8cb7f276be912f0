/// <summary>
/// An obstacle the character can hit by flipping into it.
/// </summary>
public interface IDamagable
{
    /// <summary>
    /// damageDirection is the opposite of the flip's horizontal direction.
    /// </summary>
    void TakeDamage(int damageDirection);

    /// <summary>
    /// Whether the next hit is the one that breaks the object.
    /// </summary>
    bool LastHit();
}
