/*
 * Scrolls a text block upward in a loop. InitVars sizes the rect to the text's preferred height
 * and works out an end position and a speed. StartCreditRoll resets the position and enables
 * Update, and StopCreditRoll disables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditRoller : MonoBehaviour {
	public RectTransform rolledObject;
	private float speed;

	private Text rolledText;
	private Vector3 defaultPos;
	private Vector3 targetPos;

	// Use this for initialization
	void Start () {
		InitVars();
	}

	void InitVars(){
		enabled = false;
		rolledText = rolledObject.GetComponent<Text>();
		defaultPos = rolledObject.anchoredPosition3D;
		float height = rolledText.preferredHeight;
		Vector2 currentSize = rolledObject.sizeDelta;
		currentSize.y = height;
		rolledObject.sizeDelta = currentSize;
		targetPos = defaultPos;
		// The end y mirrors the start about zero and then adds the text height. For example, a
		// start y of -300 and a height of 1000 give an end y of 1300.
		targetPos.y += (2 * -defaultPos.y);
		targetPos.y += height;
		// The speed is set so the text moves one full text height in 20 seconds.
		speed = height / 20f;
	}

	public void StartCreditRoll(){
		rolledObject.anchoredPosition3D = defaultPos;
		enabled = true;
	}

	public void StopCreditRoll(){
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targetRect = rolledObject.anchoredPosition3D;
		targetRect.y += speed * Time.deltaTime;
		rolledObject.anchoredPosition3D = targetRect;

		// Once the end y is reached, the text jumps back to its start, so the roll repeats until
		// it is stopped.
		if(targetRect.y >= targetPos.y){
			rolledObject.anchoredPosition3D = defaultPos;
		}
	}
}
