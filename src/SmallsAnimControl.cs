/*
 * Moves a UI figure back and forth between its starting anchored position and a target's position.
 * It idles idleTime seconds at each end and flips the figure around each time it sets off. Update
 * lerps the move and disables itself on arrival, and NextAnim schedules the next trip.
 */
using UnityEngine;

public class SmallsAnimControl : MonoBehaviour
{
    //Members
    public float idleTime = 2.0f;
    public float walkTime = 3f;
    public float speedModifier = 1;
    public Transform walkObject;
    public Transform walkTarget;

    private Vector3 pos1;
    private Vector3 pos2;

    private Vector3 startPos;
    private Vector3 targetPos;
    private RectTransform objRect;

    private float startTime;
    private float time;

    // Use this for initialization
    void Start()
    {
        this.objRect = this.walkObject.GetComponent<RectTransform>();
        this.pos1 = this.objRect.anchoredPosition3D;
        this.pos2 = this.walkTarget.GetComponent<RectTransform>().anchoredPosition3D;

        // Trip time is the distance divided by 8, then multiplied by speedModifier. So 80 units
        // with a modifier of 2 takes 20 seconds, and larger modifiers mean slower trips.
        this.walkTime = Vector3.Distance(pos1, pos2) / 8;
        this.walkTime *= this.speedModifier;

        this.enabled = false;

        this.NextAnim();
    }

    private void NextAnim()
    {
        Invoke("StartMoving", idleTime);
    }
    private void StartMoving()
    {
        this.objRect.Rotate(new Vector3(0, 180, 0));

        this.startTime = Time.time;
        this.time = this.walkTime;

        this.startPos = this.objRect.anchoredPosition3D;
        // Exact comparison works because Update snaps the figure onto its target when a trip ends.
        if (this.startPos == this.pos1)
            this.targetPos = this.pos2;
        else
            this.targetPos = this.pos1;
        this.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newVectorPos = this.LinearMove(this.DeltaTime());
        this.objRect.anchoredPosition3D = newVectorPos;

        if (this.DeltaTime() == 1)
        {
            this.enabled = false;
            this.objRect.anchoredPosition3D = targetPos;

            this.NextAnim();
        }
    }

    // Inner method
    private float DeltaTime()
    {
        float elapsedTime = Time.time - startTime;
        if (elapsedTime < time)
            return elapsedTime / time;
        else
            return 1.0f;
    }
    private Vector3 LinearMove(float delta)
    {
        Vector3 res = startPos;
        res.x = Mathf.Lerp(startPos.x, targetPos.x, delta);
        res.y = Mathf.Lerp(startPos.y, targetPos.y, delta);

        return res;
    }
}
