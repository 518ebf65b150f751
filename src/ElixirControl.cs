/*
 * Shows an elixir pickup. TriggerElixirEffect caches components, picks the voice clip and sprite
 * by elixir type, activates the object, and plays the voice, the pickup sound and the sibling
 * ElixirParticle. After the voice clip's length it calls ToGoal, which passes the stored target
 * position and type to TileAnim.GoalElixir. SetElixir only swaps the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElixirControl : MonoBehaviour {
	public AudioClip[] elixirVoices;
	public Sprite[] elixirSprites;
	
	private Animation selfAnimation;
	private AudioSource selfAudio;
	private AudioSource eGetAudio;
	private ParticleSystem selfParticle;
	private TileAnim selfAnim;
	private Image selfImage;

	private Vector3 tPos;
	private int eType;
	private float gIndex;

	// Use this for initialization
	void Start () {
		
	}

	void InitVars(){
		selfAnim = GetComponent<TileAnim>();
		selfAnimation = GetComponent<Animation>();
		selfAudio = GetComponent<AudioSource>();
		eGetAudio = transform.Find("ElixirBGSound").GetComponent<AudioSource>();
		selfImage = transform.Find("ElixirImage").GetComponent<Image>();
	}

	public void SetElixir(int elixirType){
		// Looks up the image itself because InitVars runs only from TriggerElixirEffect, so this
		// also works before any trigger.
		selfImage = transform.Find("ElixirImage").GetComponent<Image>();
		selfImage.sprite = elixirSprites[elixirType];
	}

	public void TriggerElixirEffect(Vector3 targetPos, int elixirType, float goalIndex){
		InitVars();
		tPos = targetPos;
		eType = elixirType;
		gIndex = goalIndex;
		// elixirVoices and elixirSprites are indexed by the same type, so both need an entry for
		// every type passed in.
		AudioClip elixirClip = elixirVoices[elixirType];
		selfParticle = transform.parent.Find("ElixirParticle").GetComponent<ParticleSystem>();
		selfAudio.clip = elixirClip;
		selfImage.sprite = elixirSprites[elixirType];
		float tTime = elixirClip.length;
		gameObject.SetActive(true);
		selfAudio.Play();
		eGetAudio.Play();
		selfParticle.Play();
		// The delay equals the voice length, so the elixir moves to its goal once the voice has
		// finished.
		Invoke("ToGoal", tTime);
	}

	public void ToGoal(){
		selfAnim.GoalElixir(tPos, eType);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
