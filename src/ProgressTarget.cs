/// <summary>
/// Two progress axes; Horizontal is zero, so it is the default value.
/// </summary>
public enum ProgressTarget
{
    Horizontal,
    Vectical
}
