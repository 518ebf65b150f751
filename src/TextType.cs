/// <summary>
/// Two text kinds; Whole is zero, so an unset field holds Whole.
/// </summary>
public enum TextType
{
    Whole,
    OneLine
}
