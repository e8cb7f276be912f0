/// <summary>
/// Tutorial steps: TutorialLevelCompleted takes the implicit 0, the rest have explicit values
/// declared out of numeric order with gaps, and None is 1000.
/// </summary>
public enum TutorialKey
{
    TutorialLevelCompleted,

    Welcome = 3,
    Climb = 6,
    Collection = 4,
    Continue = 5,
    MountainRestock = 8,
    LevelPlayed = 9,

    None = 1000
}
