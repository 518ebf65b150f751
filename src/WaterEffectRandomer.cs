/*
 * Plays the first child's animation after a random 0–1 s delay, so copies start out of step.
 */
using UnityEngine;

public class WaterEffectRandomer : MonoBehaviour {
	Animation waterAnim;

	// Use this for initialization
	void Start () {
		waterAnim = this.transform.GetChild (0).GetComponent<Animation> ();
		float delay = Random.Range (0f, 1f);
		Invoke ("PlayAnim", delay);
	}

	void PlayAnim(){
		waterAnim.Play ();
	}
}
