/*
 * A serializable container for saved progress and settings. The field initializers give the values
 * of a new game, such as both volumes at 7 and chapter and stage at 1. The arrays start at fixed
 * sizes: 5 entries for elements and 4 for upgrade.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameData {

	public bool openingMovie;
	public bool endingMovie;
	public bool gameFinished;
	public bool chapterVoice;
	public bool relaxedSaved;
	public bool relaxed;

	public float score;

	public int lastBG;

	public bool sfx = true;
	public bool music = true;
	public bool fullscreen = true;
	public bool tutorial = true;
	public int sfxVolume = 7;
	public int musicVolume = 7;
	public float[] elements = new float[5];
	public int chapter = 1;
	public int stage = 1;

	public bool[] upgrade = new bool[4];
	public List<int> unlockedChips = new List<int>();
	public List<int> displayedHint = new List<int>();

	/// <summary>
	/// Stored as text holding a dash-separated pair, with "0-0" as the default.
	/// </summary>
	public string lastUpgrade = "0-0";
}
