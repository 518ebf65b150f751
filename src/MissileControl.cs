/*
 * Flies a missile in a straight line to a target over one second, after an optional delay, then
 * reports its goal cell to the BoardLogic above it and destroys itself. StartMissile records the
 * path and schedules StartAnim, which activates the object and sets the start time that Update
 * measures from.
 */
using UnityEngine;

public class MissileControl : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;

    private Vector2 goalPos;

    private float startTime;
    private float time;

    // Use this for initialization
    void Start ()
    {
		
	}

    public void StartMissile(Vector2 goal, Vector3 target, float delay)
    {
        goalPos = goal;
        startPos = transform.position;
        endPos = target;
        target.z = startPos.z;

        float dist = Vector3.Distance(startPos, endPos);
        print(dist);

        time = 1;

        Invoke("StartAnim", delay);
    }

    private void StartAnim()
    {
        print("mulai");
        gameObject.SetActive(true);

        enabled = true;
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update ()
    {
        // Only x and y are interpolated, so the missile keeps its starting depth.
        Vector3 newPos = LinearMove(DeltaTime());
        transform.position = newPos;
        

        // DeltaTime returns exactly 1 at the end, so this check fires on the first frame at or
        // past one second.
        if (DeltaTime() == 1.0)
        {
            enabled = false;
            ReportMissile();
            
            Destroy(gameObject);
        }
    }

    private void ReportMissile()
    {
        GetComponentInParent<BoardLogic>().ReportMissiled(goalPos);
    }

    private Vector3 LinearMove(float delta)
    {
        Vector3 pos = startPos;

        pos.x = Mathf.Lerp(startPos.x, endPos.x, delta);
        pos.y = Mathf.Lerp(startPos.y, endPos.y, delta);

        return pos;
    }

    private float DeltaTime()
    {
        float deltaTime = (Time.time - startTime);
        
        if(deltaTime < time)
        {
            return deltaTime / time;
        }

        return 1.0f;
    }
}
