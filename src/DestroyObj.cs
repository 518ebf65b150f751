/*
 * Counts timer down by frame time and destroys its own GameObject once the timer reaches zero or
 * less; the default lifetime is half a second.
 */
using UnityEngine;

public class DestroyObj : MonoBehaviour {
	public float timer = 0.5f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.deltaTime;
		if(timer <= 0){
			Destroy(gameObject);
		}
	}
}
