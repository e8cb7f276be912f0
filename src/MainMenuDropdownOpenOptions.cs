/*
 * A bit-flag set of main menu dropdown sections that can be combined with bitwise OR.
 */
using System;

[Flags]
public enum MainMenuDropdownOpenOptions
{
    Collection = 0,
    Pictures = 1,
    IAP = 2,

    /// <summary>
    /// Settings takes 4, the next power of two after IAP, so Pictures, IAP and Settings each own
    /// one bit, and All ORs them to 0|1|2|4 = 7.
    /// </summary>
    Settings = 4,
    All = Collection | Pictures | IAP | Settings
}
