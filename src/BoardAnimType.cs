/// <summary>
/// Internal enum of six board animation kinds, valued 0 to 5.
/// </summary>
enum BoardAnimType {
	BUILD,
	VIBRATE,
	VIBRATEALL,
	WIN,
	LOSE,
	TILE
}
