/*
 * A stepped option slider from 0 to 10. AddValue and SubsValue move the target by one, report the
 * new whole value to the parent OptionsControl under this object's name, and enable Update. Update
 * moves the shown value 0.1 per frame toward the target, resizes the MaskInside width to match,
 * and disables itself on arrival. InitValue sets both values without animating or reporting.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomSlider : MonoBehaviour {
	public float maxValue;

	private float value;
	private float targetValue;
	private RectTransform maskRect;
	private OptionsControl controller;
	private Vector2 maskSize;

	// Use this for initialization
	void Start () {
		maskRect = transform.Find("MaskInside").GetComponent<RectTransform>();
		controller = GetComponentInParent<OptionsControl>();
		maskSize = maskRect.sizeDelta;
		enabled = false;
	}

	public void AddValue(){
		float tempValue = targetValue + 1;
		// A step past 10 or below 0 is ignored, and nothing is reported.
		if(tempValue <= 10f){
			targetValue = tempValue;
			ReportValueChanged();
			enabled = true;
		}
	}
	
	public void SubsValue(){
		float tempValue = targetValue - 1;
		if(tempValue >= 0){
			targetValue = tempValue;
			ReportValueChanged();
			enabled = true;
		}
	}

	public void ReportValueChanged(){
		controller.SliderChanged(name, GetValue());
	}

	public void InitValue(float value){
		this.value = value;
		targetValue = value;
		UpdateValueUI();
	}

	public void UpdateValueUI(){
		// The mask width is value/maxValue of the starting width; for example, maxValue 10 and
		// value 7 give 70% of it.
		float xSize = value / maxValue * maskSize.x; 
		maskRect.sizeDelta = new Vector2(xSize, maskSize.y);
	}
	
	void UpdateValue(){
		float delta = 0.1f;
		if(value > targetValue){
			delta *= -1;
		}
		if(targetValue == value){
			delta *= 0;
		}
		float tempValue = value + delta;
		if(tempValue == targetValue){
			value = tempValue;
			UpdateValueUI();
			CancelInvoke();
		} else {
			value += delta;
			UpdateValueUI();
		}
	}

	/// <summary>
	/// Returns the target rather than the animated value, so a report made right after a step
	/// already carries the new setting.
	/// </summary>
	public int GetValue(){
		return (int)targetValue;
	}
	
	// Update is called once per frame
	void Update () {
		float delta = 0.1f;
		if(value > targetValue){
			delta *= -1;
		}
		if(value == targetValue){
			delta *= 0;
		}
		// The next value is rounded to two decimals before the compare, so float error from
		// repeated 0.1 steps does not keep it from matching the whole-number target.
		float tempValue = value + delta;
		tempValue *= 100;
		tempValue = Mathf.Round(tempValue);
		tempValue /= 100;
		if(tempValue == targetValue){
			value = tempValue;
			UpdateValueUI();
			enabled = false;
		} else {
			value += delta;
			UpdateValueUI();
		}
	}
}
