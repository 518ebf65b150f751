/*
 * On Awake, logs the current screen width and height in pixels to the console; it changes nothing
 * in the scene.
 */
using UnityEngine;

public class CustomScaler : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		AdaptSize();
	}

	void AdaptSize(){
		Vector3 currentScreen = Vector3.one;
		currentScreen.x = Screen.width;
		currentScreen.y = Screen.height;
		print("Screen Size : " + currentScreen);

	}

	// Update is called once per frame
	void Update () {
	}
}
