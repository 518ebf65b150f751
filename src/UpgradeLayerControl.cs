/*
 * Owns all UpgradeLayer children. On Start it reads the chapter and bought flags from the
 * GameManager, passes the particle duration to each layer and restores the saved look.
 * UpgradeControl asks it for a layer's position and cutscene flag, then runs TriggerUpgrade as a
 * coroutine for the reveal. Layers are matched by flat upgrade index, and every layer with that
 * index is triggered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpgradeLayerControl : MonoBehaviour {
	public static UpgradeLayerControl Instance;
	public int chapterIndex;
	public bool[] upgrades;
	public int chapterCount;
	/// <summary>
	/// Rows per chapter, set in the inspector; it must equal UpgradeControl.upgradeCount.
	/// </summary>
	public int upgradeCount;

	public AudioClip shineAudio;
	public Transform circleEffect;
	public float circleEffectDuration = 2f;
	public float upgradeParticleDuration = 10f;

	GameManager gameManager;
	UpgradeLayer[] upgradeLayers;
	AudioSource upgradeAudio;

	void Awake() {
		Instance = this;
	}

	void Start(){
		this.LoadSaved ();
		this.InitVars ();

		this.InitInitialLayer ();
	}

	private void InitVars(){
		this.upgradeLayers = this.GetComponentsInChildren<UpgradeLayer> ();
		foreach(UpgradeLayer thing in this.upgradeLayers){
			thing.SetUpgradeParticleDuration (this.upgradeParticleDuration);
		}
		this.upgradeAudio = transform.Find ("SFX").GetComponent<AudioSource> ();
	}

	/// <summary>
	/// The first matching layer decides, and no match returns false.
	/// </summary>
	public bool HasCutscene(int index){
		for (int i = 0; i < this.upgradeLayers.Length; i++) {
			int id = this.upgradeLayers [i].upgradeId;
			if (id == index) {
				return this.upgradeLayers [i].hasCutscene;
			}
		}
		return false;
	}

	public Vector3 GetUpgradePos(int index){
		for (int i = 0; i < this.upgradeLayers.Length; i++) {
			int id = this.upgradeLayers [i].upgradeId;
			if (id == index) {
				return this.upgradeLayers[i].transform.position;
			}
		}
		// With no match the map focuses on the world origin.
		return new Vector3(0f, 0f, 0f);
	}

	public IEnumerator TriggerUpgrade(int index){
		// Pauses 1 s, plays the shine sound and circle effect, waits another 0.5 s, then animates
		// all matching layers.
		yield return new WaitForSeconds(1f);
		upgradeAudio.clip = shineAudio;
		upgradeAudio.Play ();
		this.TriggerCircleEffect ();
		yield return new WaitForSeconds(0.5f);
		List<UpgradeLayer> triggeredLayer = new List<UpgradeLayer> ();
		for (int i = 0; i < this.upgradeLayers.Length; i++) {
			int id = this.upgradeLayers [i].upgradeId;
			if (id == index) {
				triggeredLayer.Add (this.upgradeLayers [i]);
			}
		}
		if (triggeredLayer.Count > 0) {
			for (int i = 0; i < triggeredLayer.Count; i++) {
				print ("Triggered Layer at index " + index + " is " + triggeredLayer [i].name);
				triggeredLayer[i].TriggerUpdate();
			}
		}
	}

	private void LoadSaved(){
		gameManager = GameObject.Find("SceneChanger").GetComponent<GameManager>();
		this.chapterIndex = gameManager.chapterIndex;
		this.upgrades = gameManager.upgrade;
	}

	//called after load complete
	public void InitInitialLayer(){
		// For chapter 2 with four rows, offset is 4 and maxUp is 8: layer 2 is upgraded, layer 5
		// only if row 1 is bought, and layer 9 never. The window is fixed at four rows whatever
		// upgradeCount is.
		int offset = (this.chapterIndex - 1) * this.upgradeCount;
		int maxUp = offset + 4;
		for (int i = 0; i < this.upgradeLayers.Length; i++) {
			bool upgradeMe = false;
			int currentLayer = this.upgradeLayers [i].upgradeId;
			if (currentLayer < maxUp) {
				if (currentLayer < offset) {
					upgradeMe = true;
				} else {
					for (int j = 0; j < this.upgrades.Length; j++) {
						if (this.upgrades [j] == true) {
							if (currentLayer == (offset + j)) {
								upgradeMe = true;
								break;
							}
						}
					}
				}
			}

			if (upgradeMe) {
				this.upgradeLayers [i].Upgrade ();
			}
		}
	}

	private void TriggerCircleEffect(){
		Animation circle = circleEffect.GetComponent<Animation>();
		// With no Animation, the circle object is shown for circleEffectDuration seconds instead.
		if (circle) {
			circle.Play();
		} else {
			print ("Trigger Circle Particles");
			circleEffect.gameObject.SetActive (true);
			Invoke ("HideCircleEffect", this.circleEffectDuration);
		}
	}

	private void HideCircleEffect(){
		print ("Hide Circle Particles");
		circleEffect.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
