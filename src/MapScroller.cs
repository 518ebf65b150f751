/*
 * Moves the map horizontally in three ways: an optional back-and-forth auto scroll, a glide to a
 * focus point, and manual steps, one per call. Before each move it checks whether a camera edge
 * marker would pass its map edge marker, and it refuses the step if so. The glide and manual paths
 * also hide the edge marker at a boundary and show the opposite one again once moving away. Awake
 * sets Instance to the most recently awoken scroller so triggers can reach it.
 */
using UnityEngine;

public class MapScroller : MonoBehaviour
{
    public static MapScroller Instance;

    public Transform mapLeftEdge;
    public Transform mapRightEdge;
    public Transform cameraLeftEdge;
    public Transform cameraRightEdge;

    public float focusTime = 1.0f;
    private bool toRight = true;

    public bool autoScroll;
    public float autoSpeed;
    public float scrollSpeed;

    private bool targetScroll;
    private bool targetScrollRight = true;
    private float targetSpeed;
    private Vector3 targetPos;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(autoScroll)
        {
            
            Vector3 newPos = transform.position;
            float moveDelta = autoSpeed * Time.deltaTime;
            bool doMove = true;

            // The direction flips on the frame when the next step would push a camera edge past
            // its map edge, and the map does not move on that frame, so it bounces between the two
            // ends.
            if (!toRight)
            {
                moveDelta *= -1.0f;
            }

            if (toRight)
            {
                if (cameraRightEdge.position.x + moveDelta >= mapRightEdge.position.x)
                {
                    toRight = false;
                    doMove = false;
                }
            }
            else
            {
                if (cameraLeftEdge.position.x + moveDelta <= mapLeftEdge.position.x)
                {
                    toRight = true;
                    doMove = false;
                }
            }

            if (doMove)
            {
                newPos.x += moveDelta;
                transform.position = newPos;
            }
            
        }

        if(targetScroll)
        {
            Vector3 newPos = transform.position;
            float moveDelta = targetSpeed * Time.deltaTime;
            GameObject showCamera;
            bool doMove = true;

            if (!targetScrollRight)
            {
                moveDelta *= -1.0f;
            }

            // Moving right shows the left marker again. The glide stops on reaching the target x,
            // or when the right camera edge would pass the map edge, which also hides that marker;
            // the left branch mirrors this.
            if (targetScrollRight)
            {
                showCamera = cameraLeftEdge.gameObject;
                if (transform.position.x + moveDelta >= targetPos.x)
                {
                    targetScroll = false;
                    doMove = false;
                }
                else if (cameraRightEdge.position.x + moveDelta >= mapRightEdge.position.x)
                {
                    targetScroll = false;
                    doMove = false;
                    cameraRightEdge.gameObject.SetActive(false);
                }
            }
            else
            {
                showCamera = cameraRightEdge.gameObject;
                if (transform.position.x + moveDelta <= targetPos.x)
                {
                    targetScroll = false;
                    doMove = false;
                }
                else if (cameraLeftEdge.position.x + moveDelta <= mapLeftEdge.position.x)
                {
                    targetScroll = false;
                    doMove = false;
                    cameraLeftEdge.gameObject.SetActive(false);
                }
            }

            if(doMove)
            {
                if(!showCamera.activeSelf)
                {
                    showCamera.SetActive(true);
                }

                newPos.x += moveDelta;
                transform.position = newPos;
            }
        }
	}

    public void FocusScroll(Vector3 focusPos)
    {
        // A focus point at the current x starts nothing and leaves any glide already running.
        if(focusPos.x != transform.position.x)
        {
            targetPos = focusPos;
            targetScroll = true;
            // Speed equals the distance, so the glide takes about one second: a target 6 units to
            // the right moves at 6 units per second.
            targetSpeed = Mathf.Abs(focusPos.x - transform.position.x);
            if(focusPos.x < transform.position.x)
            {
                targetScrollRight = false;
            }
            if(focusPos.x > transform.position.x)
            {
                targetScrollRight = true;
            }
        }
    }

    public void ManualScroll(bool toLeft)
    {
        Vector3 newPos = transform.position;
        GameObject showCamera = cameraLeftEdge.gameObject;
        // The step scales with Time.deltaTime, so this expects one call per frame while held, as
        // the hover trigger provides.
        float moveDelta = scrollSpeed * Time.deltaTime;
        bool doMove = true;

        if(toLeft)
        {
            showCamera = cameraRightEdge.gameObject;
            moveDelta *= -1.0f;
        }

        // The edge marker opposite the direction of travel is shown before the boundary test, so
        // it reappears even when this step is refused.
        if (!showCamera.activeInHierarchy)
        {
            showCamera.SetActive(true);
        }

        if(toLeft)
        {
            if(cameraLeftEdge.position.x + moveDelta <= mapLeftEdge.position.x)
            {
                cameraLeftEdge.gameObject.SetActive(false);
                doMove = false;
            }
        }
        else
        {
            if(cameraRightEdge.position.x + moveDelta >= mapRightEdge.position.x)
            {
                cameraRightEdge.gameObject.SetActive(false);
                doMove = false;
            }
        }

        if (doMove)
        {
            newPos.x += moveDelta;
            transform.position = newPos;
        }
    }

    public void ForceHideScroller()
    {
        // Hides or shows the parent of the left camera edge together with all its children.
        cameraLeftEdge.parent.gameObject.SetActive(false);
    }

    public void RestoreScroller()
    {
        cameraLeftEdge.parent.gameObject.SetActive(true);
    }

}
