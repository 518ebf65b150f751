/// <summary>
/// Selects how InitChapterTitle shows a title: a sprite or two text lines.
/// </summary>
public enum ChapterTitleType {
	DrawingTitle,
	TextTitle
}
