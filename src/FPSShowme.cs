/*
 * Draws the frame time and frame rate in the top-left corner from a smoothed delta, with a text
 * height of 2% of the screen height.
 */
using UnityEngine;

public class FPSShowme : MonoBehaviour {
	float deltaTime;

	// Update is called once per frame
	void Update () {
		// An exponential moving average: each frame closes 10% of the gap to the newest unscaled
		// delta, so changing timeScale does not affect it.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}

	void OnGUI(){
		int w = Screen.width, h = Screen.height;
		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		// For example, a smoothed delta of 0.02 s shows "20.0 ms (50 fps)".
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
