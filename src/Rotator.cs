/*
 * Turns its object about the z axis by speed degrees per second, set in the inspector, for as long
 * as the component is enabled.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	public float speed;

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 0, speed * Time.deltaTime);
	}
}
