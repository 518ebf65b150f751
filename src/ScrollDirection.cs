/// <summary>
/// Two scroll directions; Left is zero, so an unset field holds Left.
/// </summary>
public enum ScrollDirection
{
    Left,
    Right
}
