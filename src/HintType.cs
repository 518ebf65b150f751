/// <summary>
/// Lists the hint kinds in order from zero, with Disable as the last value.
/// </summary>
public enum HintType
{
    AtLevel,
    ChapterStart,
    Tool,
    FirstUpgrade,
    UpgradeAffordable,
    Elixir,
    Spider,
    Objective,
    AfterHint,
    Disable
}
