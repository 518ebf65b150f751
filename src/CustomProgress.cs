/*
 * A bar whose mask width follows a fraction. SetValue jumps straight to the new value. UpdateValue
 * raises the target and enables Update, which adds 0.002 per frame until the target is reached and
 * then disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomProgress : MonoBehaviour {
	public enum ProgressTarget{
		height,
		width
	}

	public RectTransform maskRect;
	public ProgressTarget direction;

	private Vector3 defaultMaskSize;
	private Vector3 maxSize;

	private float value;
	private float targetValue;
	
	// Use this for initialization
	void Awake () {
		InitVars ();
	}

	void InitVars(){
		defaultMaskSize = maskRect.sizeDelta;
		maxSize = defaultMaskSize;
		enabled = false;
	}

	public void SetValue(float percent){
		targetValue = percent;
		value = percent;
		UpdateValueUI();
	}

	public void UpdateValue(float addedPercent){
		targetValue += addedPercent;
		enabled = true;
	}

	void UpdateValueUI(){
		Vector3 currentSize = defaultMaskSize;
		// Only the width is scaled: a value of 0.5 halves the mask's starting width.
		currentSize.x *= value;
		maskRect.sizeDelta = currentSize;
	}
	
	// Update is called once per frame
	void Update () {
		// A target below the current value only stops the animation, so the bar never shrinks
		// here.
		if(targetValue > value){
			value += 0.002f;
			UpdateValueUI();
		} else {
			enabled = false;
		}

	}
}
