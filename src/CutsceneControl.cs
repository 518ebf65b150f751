/*
 * Plays a voiced story cutscene over the upgrade screen. StartCutscene maps an id to a slot in
 * indexes. An unknown id hands control straight back to UpgradeControl. Otherwise, after the
 * fade-in clip, InitCutscene hides the upgrade UI, clones that slot's image, plays its voice and
 * passes the matching text line to StoryTypeWriter. EndCutscene runs on a timer or when called; it
 * fades in again, and HideCutsceneUI then clears the image, restores the upgrade layer and resumes
 * the halted upgrade. images, voices and the lines of textAsset are read by the same slot index,
 * so they must stay aligned with indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CutsceneControl : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it holds whichever instance woke last; other code reaches the cutscene
	/// through it.
	/// </summary>
	public static CutsceneControl Instance;

	private AudioSource voiceAudio;
	private Transform textContainer;
	private Animation faderAnimation;
	private Canvas selfCanvas;

	/// <summary>
	/// The starting letter limit per typed line; InitCutscene raises its own copy when the text
	/// needs more lines than the writer has.
	/// </summary>
	public int maxLetterNumber = 90;
	private List<string> cutSceneText;

	public int[] indexes;
	public Transform[] images;
	public AudioClip[] voices;
	public TextAsset textAsset;
	public Transform imageContainer;

	private int currentCutscene;

	// Use this for initialization
	void Awake(){
		Instance = this;
	}

	void Start () {
		InitVars();
	}

	void InitVars(){
		voiceAudio = transform.Find("Voice").GetComponent<AudioSource> ();
		selfCanvas = GetComponent<Canvas>();
		textContainer = transform.Find("TextContainer/Texts");
		faderAnimation = GetComponent<Animation>();
		cutSceneText = new List<string>();

		// Each newline-separated line of the asset is one cutscene's text, in the same order as
		// indexes.
		string[] temSplitter = textAsset.text.Split(new char[] {'\n'});
		for (int i = 0; i < temSplitter.Length; i++) {
			cutSceneText.Add(temSplitter[i]);
		}
	}



	// Update is called once per frame
	void Update () {
		
	}

	public void StartCutscene(int id){
		currentCutscene = GetCutsceneIndex(id);
		if(currentCutscene < 0){
			UpgradeControl.Instance.TriggerHaltedUpgrade();
		} else {
			faderAnimation.Play("CutsceneFadein");
			// InitCutscene waits for the length of the fade-in clip, so the content is swapped
			// while the screen is covered.
			float fadeTime = faderAnimation.GetClip("CutsceneFadein").length;
			Invoke("InitCutscene", fadeTime);
		}
	}

	public void InitCutscene(){
		if(UpgradeLayerControl.Instance){
			Vector3 newPosition = UpgradeLayerControl.Instance.transform.localPosition;
			// Moving the upgrade layer to y -20 here is undone by the move back to 0 in
			// HideCutsceneUI; both happen only when an instance exists.
			newPosition.y = -20;
			UpgradeLayerControl.Instance.transform.localPosition = newPosition;
		}
		if(UpgradeControl.Instance){
			UpgradeControl.Instance.HideUpgradeUI();
		}
		selfCanvas.enabled = true;
		// Sorting order 100 lifts this canvas above the others while it plays; HideCutsceneUI
		// drops it to -100 instead of disabling the canvas.
		selfCanvas.sortingOrder = 100;
		Transform clone = Instantiate(images[currentCutscene]);
		clone.name = "Cutscene";
		clone.SetParent(imageContainer);
		clone.localPosition = Vector3.zero;
		clone.localScale = Vector3.one;
		AudioClip currentVoice = voices[currentCutscene];
		voiceAudio.clip = currentVoice;
		voiceAudio.PlayDelayed(0.6f);
		StoryTypeWriter writer = textContainer.GetComponent<StoryTypeWriter>();
		int letterLimit = maxLetterNumber;
		int maxLineNumber = writer.transform.childCount;
		print(maxLineNumber);
		string completeStr = cutSceneText[currentCutscene];
		string[] textSplitter = Splitter(completeStr, letterLimit);
		// The limit grows by 5 letters until the text fits the writer's child count. For example,
		// text that splits into 3 lines at 90 letters against 2 line objects is retried at 95, 100
		// and so on until it gives 2 lines.
		while(textSplitter.Length > maxLineNumber){
			letterLimit += 5;
			textSplitter = Splitter(completeStr, letterLimit);
		}
		// Typing takes half the voice clip's length, so the text is finished well before the voice
		// ends.
		float targetTime = currentVoice.length / 2;
		writer.SetWriterText(textSplitter);
		writer.SetWriterDuration(targetTime);
		writer.StartWrite();

		faderAnimation.Play("CutsceneFadeoutNormal");

		// The automatic end fires one second after the voice ends. An earlier call to EndCutscene
		// cancels this pending call, so the end sequence runs only once.
		Invoke("EndCutscene", currentVoice.length + 1);
	}

	public void EndCutscene(){
		if(IsInvoking("EndCutscene")){
			CancelInvoke("EndCutscene");
		}
		if(voiceAudio.isPlaying){
			voiceAudio.Stop();
		}
		faderAnimation.Play("CutsceneFadein");
		float fadeTime = faderAnimation.GetClip("CutsceneFadein").length;
		Invoke("HideCutsceneUI", fadeTime);
	}

	void HideCutsceneUI(){
		selfCanvas.sortingOrder = -100;
		// Destroy is deferred to the end of the frame, so the children keep their indexes and this
		// loop reaches all of them.
		for (int i = 0; i < imageContainer.childCount; i++) {
			Destroy(imageContainer.GetChild(i).gameObject);
		}
		if(UpgradeLayerControl.Instance){
			Vector3 newPosition = UpgradeLayerControl.Instance.transform.localPosition;
			newPosition.y = 0;
			UpgradeLayerControl.Instance.transform.localPosition = newPosition;
		}
		if(UpgradeControl.Instance){
			UpgradeControl.Instance.ShowUpgradeUI();
			// Resuming the halted upgrade here matches the early exit in StartCutscene, so both
			// paths return control to UpgradeControl.
			UpgradeControl.Instance.TriggerHaltedUpgrade();
		}
		faderAnimation.Play("CutsceneFadeoutNormal");
	}

	/// <summary>
	/// Wraps text the same way as Splitter, but always with maxLetterNumber as the limit.
	/// </summary>
	string[] SplitLine(string lineText){
		List<string> lines = new List<string>();
		string[] splitted;
		splitted = lineText.Split(new char[]{' '});
		string result = string.Empty;
		for (int i = 0; i < splitted.Length; i++) {
			string temp = result;
			result = result + splitted[i];
			if(result.Length > maxLetterNumber){
				lines.Add(temp.TrimEnd(new char[] {' '}));
				result = splitted[i];
			}
			result += " ";
		}
		if(result != string.Empty){
			result = result.TrimEnd(new char[] {' '});
			lines.Add(result);
		}
		return lines.ToArray();
	}

	/// <summary>
	/// Greedy word wrap: words are added while the line stays within letterLimit, and the word that
	/// pushes past the limit starts the next line. For example, "aa bb cc" with limit 5 gives "aa
	/// bb" and "cc".
	/// </summary>
	string[] Splitter(string lineText, int letterLimit){
		List<string> lines = new List<string>();
		string[] splitted;
		splitted = lineText.Split(new char[]{' '});
		string result = string.Empty;
		for (int i = 0; i < splitted.Length; i++) {
			string temp = result;
			result = result + splitted[i];
			if(result.Length > letterLimit){
				lines.Add(temp.TrimEnd(new char[] {' '}));
				result = splitted[i];
			}
			result += " ";
		}
		if(result != string.Empty){
			result = result.TrimEnd(new char[] {' '});
			lines.Add(result);
		}
		return lines.ToArray();
	}

	/// <summary>
	/// A linear search that returns the first slot whose id matches, or -1, which StartCutscene
	/// treats as no cutscene.
	/// </summary>
	int GetCutsceneIndex(int id){
		for (int i = 0; i < indexes.Length; i++) {
			if(id == indexes[i]){
				return i;
			}
		}
		return -1;
	}
}
