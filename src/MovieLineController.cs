/*
 * Plays a film-line overlay that changes its look at random. Each NextAnim call counts one pass,
 * and after 1 to maxStill passes RandomizeEffect picks a new sprite and x offset. After enough
 * effects it stops the animation, hides the image and schedules RandomizeWait, which draws new
 * limits, shows the image again and plays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MovieLineController : MonoBehaviour
{
    public Sprite[] lineSprites;

    private Animation selfAnim;
    private Image selfImage;
    private RectTransform selfRect;

    private int currentStill;
    private int stillCounter;

    private int currentWait;
    private int waitCounter;
    private float waitTime;

    public int maxStill = 3;
    public float maxWaitTime = 2.0f;
    public int maxWait = 10;

    // Use this for initialization
    void Start ()
    {
        InitVars();
        RandomizeEffect();
        RandomizeWait();
	}

    private void InitVars()
    {
        selfAnim = GetComponent<Animation>();
        selfImage = GetComponent<Image>();
        selfRect = GetComponent<RectTransform>();
    }

    private void RandomizeEffect()
    {
        stillCounter = 0;
        // Random.Range with ints excludes the max, so with maxStill 3 this gives 1, 2 or 3.
        currentStill = UnityEngine.Random.Range(0, maxStill) + 1;

        Sprite newSprite = lineSprites[UnityEngine.Random.Range(0, lineSprites.Length)];
        selfImage.sprite = newSprite;

        Vector3 pos = selfRect.anchoredPosition3D;
        pos.x = UnityEngine.Random.Range(0.0f, Screen.width / 2.0f);
        selfRect.anchoredPosition3D = pos;

        waitCounter++;

        // On the first call from Start, currentWait and waitTime are still 0, so this branch runs
        // at once.
        if(waitCounter >= currentWait)
        {
            selfAnim.Stop();

            selfImage.enabled = false;
            Invoke("RandomizeWait", waitTime);
        }
    }

    private void RandomizeWait()
    {
        waitCounter = 0;
        currentWait = UnityEngine.Random.Range(0, maxWait);
        waitTime = UnityEngine.Random.Range(0.0f, maxWaitTime);

        selfImage.enabled = true;
        selfAnim.Play();
    }

    public void NextAnim()
    {
        stillCounter++;
        if(stillCounter >= currentStill)
        {
            RandomizeEffect();
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
