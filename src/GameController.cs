/*
 * Space toggles pause and Escape opens the menu during play. Pausing shows pauseObject, stops
 * BoardLogic's timers, sets timeScale to 0 and hides the board, and the next press reverses each
 * step. Escape acts only while menuShown is false; it then notifies BoardLogic and disables this
 * component. Other code must re-enable the component and clear the flag through SetMenuShown.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	public GameObject pauseObject;

	private bool menuShown;
	private bool paused;
	private BoardLogic logicCenter;
	private BoardVisualizer bVisual;

	// Use this for initialization
	void Start () {
		InitVars ();
	}

	void InitVars () {
		// Starts disabled, so no keys are read until other code enables it.
		enabled = false;
		logicCenter = transform.GetComponent<BoardLogic>();
		bVisual = transform.GetComponent<BoardVisualizer>();
		paused = false;
		menuShown = false;
	}

	void PauseControl(){
		if(paused){
			pauseObject.SetActive(false);
			logicCenter.ResumeAllTimer();
			Time.timeScale = 1.0f;
			bVisual.ShowBoard(false);
			paused = false;
		} else {
			pauseObject.SetActive(true);
			logicCenter.PauseAllTimer();
			// timeScale 0 stops scaled time, but Update still runs, so Space can still unpause.
			Time.timeScale = 0;
			bVisual.HideBoard(false);
			paused = true;
		}
	}

	void MenuControl(){
		if(!menuShown){
			menuShown = true;
			logicCenter.MenuPressed();
			logicCenter.PauseAllTimer();
			bVisual.HideBoard(false);
			enabled = false;
		}
	}

	public void SetMenuShown(bool value){
		menuShown = value;
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)){
			PauseControl();
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			MenuControl();
		}
	}
}
