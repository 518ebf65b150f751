/// <summary>
/// Lists the lock kinds; Default is zero, so an unset lock field reads as Default.
/// </summary>
public enum LockType
{
    Default,
    OrderedLocked,
    AdvancedLocked
}
