/// <summary>
/// Lists the tutorial kinds, with the tooltips named by corner; Tutorial is zero, so it is the
/// default.
/// </summary>
public enum TutorialType {
    Tutorial,
    ToolTipUpperLeft,
    ToolTipBottomLeft,
    ToolTipUpperRight,
    ToolTipBottomRight
}
