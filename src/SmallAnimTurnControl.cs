/*
 * Walks a UI figure along a path of waypoints and back again. Start records the figure's own
 * anchored position plus each target's. The figure then idles, flips to face the other way, and
 * travels leg by leg to one end of the path, where it idles again before returning. nextIndex is
 * the waypoint being approached, timeIndex the leg whose duration applies, and indexMod the
 * direction. Update lerps each leg and switches itself off between moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallAnimTurnControl : MonoBehaviour
{
    //Members
    public float idleTime = 2.0f;
    public float walkTime = 1f;
    public Transform walkObject;
    public Transform[] walkTargets;

    private List<Vector3> poss;
    private List<float> times;
    private Vector3 pos2;

    private Vector3 startPos;
    private Vector3 targetPos;
    private RectTransform objRect;

    private float startTime;
    private float time;

    private int nextIndex;
    private int timeIndex;
    private int indexMod = 1;

    // Use this for initialization
    void Start()
    {
        this.objRect = this.walkObject.GetComponent<RectTransform>();

        poss = new List<Vector3>();
        times = new List<float>();

        this.poss.Add(objRect.anchoredPosition3D);

        for(int i = 0; i < this.walkTargets.Length; i++)
        {
            Vector3 tempPos = this.walkTargets[i].GetComponent<RectTransform>().anchoredPosition3D;
            // Leg duration is its length divided by 15, so 150 units takes 10 seconds. times[i] is
            // the leg from poss[i] to poss[i+1], so poss always has one more entry than times.
            float tempTime = Vector3.Distance(tempPos, poss[i]) / 15;
            poss.Add(tempPos);
            times.Add(tempTime);
        }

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

        // The figure is always at an end of the path here: go forward from the first waypoint and
        // back from the last.
        if (this.nextIndex == 0)
            this.indexMod = 1;
        else
            this.indexMod = -1;

        this.nextIndex += this.indexMod;

        this.startPos = this.objRect.anchoredPosition3D;
        this.targetPos = this.poss[nextIndex];
        // When turning back from the last waypoint, timeIndex still points at the final leg, which
        // is exactly the leg being retraced.
        this.time = this.times[this.timeIndex];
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

            // With two targets, forward travel ends at nextIndex 2; the next index, 3, is past the
            // end, so the figure idles and then turns back.
            int tempInt = nextIndex + this.indexMod;
            if (tempInt < 0 || tempInt >= this.poss.Count)
                this.NextAnim();
            else
            {
                this.nextIndex = tempInt;
                this.timeIndex += this.indexMod;
                this.UpdateTarget();
            }
        }
    }

    private void UpdateTarget()
    {
        this.startTime = Time.time;

        this.startPos = this.objRect.anchoredPosition3D;
        this.targetPos = this.poss[nextIndex];
        this.time = this.times[this.timeIndex];
        this.enabled = true;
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
