/*
 * Drives a confirm popup. Start reads the title and body from a text asset, and ShowWindow and
 * HideWindow switch the Hider object on or off and play the window's appear or disappear clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmControl : MonoBehaviour {
	public TextAsset confirmText;

	private Text titleText;
	private Text contentText;
	private Image leftImage;
	private Image rightImage;
	private Image leftOverImage;
	private Image rightOverImage;
	private Animation windowAnim;
	private GameObject hider;

	// Use this for initialization
	void Start () {
		hider = transform.Find("Hider").gameObject;
		windowAnim = transform.Find("Window").GetComponent<Animation>();
		if(confirmText){
			titleText = transform.Find("Window/Title").GetComponent<Text>();
			contentText = transform.Find("Window/Text").GetComponent<Text>();
			string fText = confirmText.text;
			// The asset must hold at least two newline-separated lines: the first becomes the
			// title, the second the body, and any further lines are ignored.
			string[] textArray = fText.Split(new char[]{'\n'});
			titleText.text = textArray[0];
			contentText.text = textArray[1];
		}
	}

	public void ShowWindow(){
		hider.SetActive(true);
		windowAnim.Play("ReplayWindowAppear", PlayMode.StopAll);
	}

	public void HideWindow(){
		hider.SetActive(false);
		windowAnim.Play("ReplayWindowDisappear", PlayMode.StopAll);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
