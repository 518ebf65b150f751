/*
 * Fills in and animates the level-complete window. Start caches the child sounds and keeps the
 * Rotator off. InitCompleteWindow then shows one star and stamp per earned star, writes the time
 * as minutes:seconds, the score and the bonus count, and picks the bonus icon. It plays the
 * background sound and the appear clip, and 0.8 seconds later switches to the trophy stamp clip.
 * PlayStampSound is public so other code can play the stamp sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompleteWindowControl : MonoBehaviour {
	public Sprite[] elementSprites;

	private Animation selfAnim;
	private Rotator rotateCon;
	private AudioSource stampAudio;
	private AudioSource bgSOund;

	void Start () {
		InitVars();
	}

	void InitVars(){
		selfAnim = GetComponent<Animation>();
		rotateCon = GetComponentInChildren<Rotator>();
		stampAudio = transform.Find("StampSound").GetComponent<AudioSource> ();
		bgSOund = transform.Find("BGSound").GetComponent<AudioSource> ();
		if(rotateCon){
			rotateCon.enabled = false;
		}
	}

	public void InitCompleteWindow(int star, int time, int levelScore, int bonusId, int bonusCount){
		Transform starContainer = transform.Find ("Star");
		Transform stampContainer = transform.Find ("StarStamp");
		Image bonusIcon = transform.Find ("BonusElementIcon").GetComponent<Image> ();
		Text timer = transform.Find ("Time").GetComponent<Text> ();
		Text scorer = transform.Find ("Score").GetComponent<Text> ();
		Text bonus = transform.Find("Bonus").GetComponent<Text>();

		if(rotateCon){
			rotateCon.enabled = true;
		}

		// Star and StarStamp are walked by the same index, so StarStamp needs at least as many
		// children as Star. For example, star = 2 with three slots shows slots 0 and 1 and hides
		// slot 2.
		for (int i = 0; i < starContainer.childCount; i++) {
			Transform child = starContainer.GetChild (i);
			Transform stamp = stampContainer.GetChild(i);
			bool activeInit = false;
			if(i < star){
				activeInit = true;
			}
			child.gameObject.SetActive(activeInit);
			stamp.gameObject.SetActive(activeInit);
		}

		string timeString = string.Empty;
		// Worked example: time = 125 gives 2 minutes and 5 seconds, and the seconds are padded to
		// "2:05".
		int finalTime = (int) (time / 60f);
		int finalSec = time - finalTime * 60;
		string secString = finalSec.ToString();
		if(finalSec < 10){
			secString = "0" + secString;
		}
		timeString += finalTime.ToString() + ":" + secString;
		timer.text = timeString;
		scorer.text = levelScore.ToString();
		bonus.text = bonusCount.ToString();
		// A zero bonus hides the icon without reading elementSprites, so bonusId is only used as
		// an index when bonusCount is nonzero.
		if(bonusCount == 0){
			bonusIcon.enabled = false;
		} else {
			bonusIcon.enabled = true;
			bonusIcon.sprite = elementSprites[bonusId];
		}

		bgSOund.Play();
		selfAnim.Play("CompleteWindowAppear", PlayMode.StopAll);
		// Because the delayed call uses StopAll, the appear clip is cut off at 0.8 s whatever its
		// length.
		Invoke("PlayAppearAnim", 0.8f);
	}

	public void PlayStampSound(){
		stampAudio.Play();
	}

	void PlayAppearAnim(){
		selfAnim.Play("TrophyStamp", PlayMode.StopAll);
	}
	void Update () {
	
	}
}
