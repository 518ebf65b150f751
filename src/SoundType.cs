/// <summary>
/// Names the sound effects to play; MATCH3 is zero, so it is the default.
/// </summary>
public enum SoundType
{
    MATCH3,
    MATCH3PLUS,
    BUBBLEPOP,
    CHAINBREAK,
    TILEGET,
    SCOREADD,
    GOALDONE
}
