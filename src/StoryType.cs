/// <summary>
/// Two story scene kinds; Opening is zero, so it is the default for unset fields.
/// </summary>
public enum StoryType
{
    Opening,
    Ending
}
