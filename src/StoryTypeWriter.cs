/*
 * Types a cutscene's text into the Text of each child, one line a child, letter by letter at an
 * even rate. SetWriterText and SetWriterDuration give the lines and the time the whole text takes;
 * StartWrite empties the children and lets Update fill them in order until every letter shows.
 * Children without a line stay empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryTypeWriter : MonoBehaviour {
	private string[] lines = new string[0];
	private float duration;
	private float elapsed;
	private int letterCount;
	private bool writing;

	public void SetWriterText(string[] textLines){
		lines = textLines;
		letterCount = 0;
		for (int i = 0; i < lines.Length; i++) {
			letterCount += lines[i].Length;
		}
	}

	public void SetWriterDuration(float seconds){
		duration = seconds;
	}

	public void StartWrite(){
		elapsed = 0;
		writing = true;
		ShowLetters();
	}

	// Update is called once per frame
	void Update () {
		if(writing){
			elapsed += Time.deltaTime;
			ShowLetters();
		}
	}

	void ShowLetters(){
		int shown = letterCount;
		if(elapsed < duration){
			shown = (int)(letterCount * elapsed / duration);
		} else {
			writing = false;
		}
		// The shown letters fill the lines in order, so a line starts only once the one before it
		// is complete.
		for (int i = 0; i < transform.childCount; i++) {
			Text lineText = transform.GetChild(i).GetComponent<Text>();
			string line = string.Empty;
			if(i < lines.Length){
				line = lines[i];
			}
			int lineShown = line.Length;
			if(shown < lineShown){
				lineShown = shown;
			}
			lineText.text = line.Substring(0, lineShown);
			shown -= lineShown;
		}
	}
}
