/*
 * Sends a collected elixir to its goal. GoalElixir records the start and the target and lets
 * Update move the object there in a straight line over goalTime seconds, as MissileControl moves,
 * keeping its depth; on arrival it hides the object. Update does nothing until GoalElixir runs.
 */
using UnityEngine;

public class TileAnim : MonoBehaviour {
	public float goalTime = 1f;

	private Vector3 startPos;
	private Vector3 endPos;
	private float startTime;
	private int elixirType;
	private bool moving;

	public void GoalElixir(Vector3 target, int type){
		elixirType = type;
		startPos = transform.position;
		endPos = target;
		startTime = Time.time;
		moving = true;
	}

	// Update is called once per frame
	void Update () {
		if(!moving){
			return;
		}
		float delta = DeltaTime();
		Vector3 pos = startPos;
		pos.x = Mathf.Lerp(startPos.x, endPos.x, delta);
		pos.y = Mathf.Lerp(startPos.y, endPos.y, delta);
		transform.position = pos;

		if(delta == 1.0f){
			moving = false;
			print("Elixir " + elixirType + " reached its goal");
			gameObject.SetActive(false);
		}
	}

	float DeltaTime(){
		float elapsed = Time.time - startTime;
		if(elapsed < goalTime){
			return elapsed / goalTime;
		}
		return 1.0f;
	}
}
