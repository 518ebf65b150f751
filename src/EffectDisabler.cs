/*
 * When usable is set, the object switches itself off each time it is enabled, so activating it has
 * no lasting effect.
 */
using UnityEngine;

public class EffectDisabler : MonoBehaviour {
	public bool usable;

	// Use this for initialization
	void Start () {
		
	}

	void Awake(){
	}

	void OnEnable(){
		if(usable){
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
