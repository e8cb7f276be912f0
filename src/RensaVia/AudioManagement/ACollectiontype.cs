/*
 * Holds two audio enums: ACollectionGroup splits entries into SFX and MUSIC, and ACollectionType
 * names individual sound collections with fixed integer values. Because every ACollectionType
 * value is explicit, member order does not change the numbers. An integer cast to the enum names a
 * member only if it matches one of these values exactly.
 */
namespace RensaVia.AudioManagement
{
    public enum ACollectionGroup
    {
        SFX,
        MUSIC
    }

    public enum ACollectionType
    {
        /// <summary>
        /// Values 0 to 19 run without gaps, but the members below jump to large numbers.
        /// </summary>
        Miaus = 0,
        AppleCountScoreBoard1 = 1,
        AppleCountScoreBoard2 = 2,
        AppleCountScoreBoard3 = 3,
        ApplePickup = 4,
        ButtonPress = 5,
        CloseButtonPress = 6,
        CoinPickup = 7,
        Death = 8,
        FinishClaps = 9,
        GoldenAppleScoreBoard = 10,
        JigsawPickup = 11,
        LevelCompleteScreenOpen = 12,
        MetalBoxCollision = 13,
        MovementA = 14,
        MovementB = 15,
        PlayButtonPress = 16,
        GachaStart = 17,
        MudHazard = 18,
        MudHazardExit = 19,


        /// <summary>
        /// These values are not declared in ascending order, so the enum cannot be treated as one
        /// contiguous index range.
        /// </summary>
        JigsawScoreboard = 51052,
        JigsawObtain = 51058,

        GenericCollision = 15356,
        PigHurt = 692064,
        GachaAnimation = 1088060


    }

}
