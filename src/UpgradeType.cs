/// <summary>
/// Two upgrade display states; Showing is zero, so unset fields read as Showing.
/// </summary>
public enum UpgradeType
{
    Showing,
    Hiding
}
