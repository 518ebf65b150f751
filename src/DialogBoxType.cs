/// <summary>
/// Two dialog box layouts, NinePatch and TriStage, valued 0 and 1.
/// </summary>
public enum DialogBoxType {
	NinePatch,
	TriStage
}
