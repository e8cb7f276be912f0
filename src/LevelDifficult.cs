/// <summary>
/// Difficulty levels with None first, so an unset LevelDifficult value defaults to None (0) rather
/// than Easy.
/// </summary>
public enum LevelDifficult
{
    None,
    Easy,
    Medium,
    Hard
}
