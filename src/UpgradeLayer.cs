/*
 * Drives one map layer whose look changes when its upgrade is bought. Start hides the particle,
 * every "Prop"-tagged child and every SmallsAnimControl object. Upgrade applies the bought state
 * instantly for saved progress, while TriggerUpdate applies it for a live purchase with blink
 * animations, a particle burst and delayed sound. With upgradeType Showing the sprite appears on
 * upgrade; with any other type it is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeLayer : MonoBehaviour {
	/// <summary>
	/// Flat upgrade index this layer belongs to, as matched by UpgradeLayerControl; several layers
	/// may share one.
	/// </summary>
	public int upgradeId;
	public UpgradeType upgradeType;
	public bool hasCutscene;
	public AudioClip upgradeSound;

	SpriteRenderer selfImage;
	ParticleSystem selfParticle;
	AudioSource upgradeAudio;
	List<GameObject> peopleList;
	List<GameObject> propNegList;

	/// <summary>
	/// Stays zero until UpgradeLayerControl sets it, and with zero the particle stops almost at
	/// once.
	/// </summary>
	float upgradeParticleDuration;

	// Use this for initialization
	void Start () {
		if (this.peopleList == null) {
			this.InitVars ();
		}
	}

	void InitVars(){
		this.selfImage = this.GetComponent<SpriteRenderer> ();
		this.selfParticle = transform.Find ("UpgradeParticle").GetComponent<ParticleSystem> ();
		this.selfParticle.gameObject.SetActive (false);
		if (transform.Find ("UpgradeAudio") != null) {
			this.upgradeAudio = transform.Find ("UpgradeAudio").GetComponent<AudioSource> ();
		}

		this.peopleList = new List<GameObject> ();
		this.propNegList = new List<GameObject> ();
		// Tags are checked on direct children only, while SmallsAnimControl objects are collected
		// from all descendants.
		SmallsAnimControl[] childs = transform.GetComponentsInChildren<SmallsAnimControl> ();
		for (int i = 0; i < transform.childCount; i++) {
			GameObject child = transform.GetChild (i).gameObject;
			if (child.tag == "Prop") {
				this.peopleList.Add (child);
			} else if (child.tag == "PropNeg") {
				this.propNegList.Add (child);
			}
		}

		for (int i = 0; i < childs.Length; i++) {
			this.peopleList.Add (childs [i].gameObject);
		}

		for (int i = 0; i < this.peopleList.Count; i++) {
			peopleList [i].SetActive (false);
		}

		if (upgradeType == UpgradeType.Showing) {
			selfImage.enabled = false;
		} else {
			selfImage.enabled = true;
		}
	}

	public void SetUpgradeParticleDuration(float duration){
		this.upgradeParticleDuration = duration;
	}

	public void Upgrade(){
		// Sets the layer up when Upgrade runs before Start, so Start leaves the bought look.
		if (this.peopleList == null) {
			this.InitVars ();
		}
		if (upgradeType == UpgradeType.Showing) {
			selfImage.enabled = true;
		} else {
			selfImage.enabled = false;
		}

		for (int i = 0; i < peopleList.Count; i++) {
			peopleList [i].SetActive (true);
		}

		for (int i = 0; i < propNegList.Count; i++) {
			propNegList [i].SetActive (false);
		}
	}

	public void TriggerUpdate(){
		this.Upgrade ();

		// Upgrade has just hidden the PropNeg objects; those with a Blinker child are reactivated
		// with their sprite hidden, so only the blink animation shows them leaving.
		for (int i = 0; i < propNegList.Count; i++) {
			Transform blinkObj = propNegList[i].transform.Find ("Blinker");
			if (blinkObj) {
				Animation blinker = blinkObj.GetComponent<Animation> ();
				if (blinker) {
					propNegList [i].SetActive (true);
					propNegList [i].GetComponent<SpriteRenderer> ().enabled = false;
					blinker.clip = blinker.GetClip ("BlinkerNeg");
					blinker.Play ();
				}
				Animator block = blinkObj.GetComponent<Animator>();
				if(block){
					propNegList [i].SetActive (true);
					block.SetTrigger ("blinking");
				}
			}
		}

		for (int i = 0; i < peopleList.Count; i++) {
			Transform blinkObj = peopleList[i].transform.Find ("Blinker");
			if (blinkObj) {
				Animation blinker = blinkObj.GetComponent<Animation> ();
				if (blinker) {
					blinker.clip = blinker.GetClip ("Blinker");
					blinker.Play ();
				}
			}
		}

		this.TriggerUpgradeParticle ();
		// The sound plays 2 s after the visual change, and only when an UpgradeAudio child and a
		// clip both exist.
		Invoke ("PlayUpgradeAudio", 2f);

		if (upgradeType == UpgradeType.Showing) {
			Animation upgradeAnim = this.GetComponent<Animation> ();
			upgradeAnim.Play ("UpgradeBlink", PlayMode.StopAll);
		}
	}

	private void TriggerUpgradeParticle(){
		print ("Activate Upgrade Particle " + this.name);
		this.selfParticle.gameObject.SetActive (true);
		this.selfParticle.Play ();
		Invoke ("HideUpgradeParticle", upgradeParticleDuration);
	}

	private void HideUpgradeParticle(){
		this.selfParticle.Stop ();
	}

	public void PlayUpgradeAudio(){
		if (this.upgradeAudio != null && upgradeSound) {
			this.upgradeAudio.clip = this.upgradeSound;
			this.upgradeAudio.Play ();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
