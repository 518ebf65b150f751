/*
 * F5 toggles an FPS readout, but only while a CheatControl exists and is enabled. While the
 * readout is on, UpdateFPS refreshes it every half second and the text's parent panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSChanger : MonoBehaviour {
	public Text textFPS;

	private CheatControl cheatController;
	private int defaultFPS;
	private bool fpsCounterOn;

	// Use this for initialization
	void Start () {
		cheatController = FindObjectOfType<CheatControl>();
		defaultFPS = Application.targetFrameRate;
		fpsCounterOn = false;
		print("Default FPS: " + defaultFPS);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.F5)){
			ToggleFPSCounter();
		}
	}

	void ToggleFPSCounter(){
		if(cheatController && cheatController.enabled){
			if(fpsCounterOn){
				fpsCounterOn = false;
				CancelInvoke("UpdateFPS");
			} else {
				fpsCounterOn = true;
				InvokeRepeating("UpdateFPS", 0, 0.5f);
			}
			// The parent panel follows the flag, so the readout is hidden whenever it stops
			// updating.
			textFPS.transform.parent.gameObject.SetActive(fpsCounterOn);
		}
	}

	void UpdateFPS(){
		// The figure comes from the last frame's delta alone, not an average; for example, a 0.02
		// s frame shows "FPS: 50".
		float tempFPS = 1.0f / Time.deltaTime;
		textFPS.text = "FPS: " + (int)tempFPS;
	}
}
