/// <summary>
/// Lists the ways a tile can be removed; GOAL is zero, so it is the default.
/// </summary>
public enum EraseType
{
    GOAL,
    BOUNCE,
    DRIFTDOWN,
    POTION,
    SUCK
}
