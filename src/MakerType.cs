/// <summary>
/// Two maker kinds; an unset field holds Default, which is zero.
/// </summary>
public enum MakerType {
    Default,
    ReplaceChapter
}
