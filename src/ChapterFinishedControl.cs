/*
 * Shows the chapter-finished celebration on the upgrade screen. PlayChapterFinished switches this
 * object on and plays its ChapterFinished clip from the start.
 */
using UnityEngine;

public class ChapterFinishedControl : MonoBehaviour {

	public void PlayChapterFinished(){
		Animation selfAnim = GetComponent<Animation>();
		gameObject.SetActive(true);
		selfAnim.Play("ChapterFinished", PlayMode.StopAll);
	}
}
