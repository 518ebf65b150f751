/*
 * Shows a match-count badge that plays its pop animation and sound, waits one second, then slides
 * onto the mana bar over 0.3 seconds and reports the match number to BoardLogic. CreateMatch must
 * be the entry point: it fetches the components and disables Update. ToManaBar turns Update back
 * on once the start time and path are set.
 */
using System;
using UnityEngine;

public class MatchControl : MonoBehaviour
{
    public Sprite[] matchImages;
    public AudioClip matchClip;

    public int matchNumb;

    private Vector3 startPos;
    private Vector3 endPos;

    private float time;
    private float startTime;

    private SpriteRenderer selfImage;
    private AudioSource selfAudio;
    private Animation selfAnim;


    // Use this for initialization
    void Start ()
    {
		
	}

    public void CreateMatch(int matchNumber)
    {
        enabled = false;

        selfImage = transform.Find("Image").GetComponent<SpriteRenderer>();
        selfAudio = GetComponent<AudioSource>();
        selfAnim = GetComponent<Animation>();

        matchNumb = matchNumber;

        //choose the match X
        int imageIndex = matchNumb - 4;
        
        // Counts of 4 and up map to sprites from index 0, so 4 uses the first sprite and 5 the
        // second; counts past the end of the array reuse the last sprite.
        if(imageIndex >= matchImages.Length)
        {
            imageIndex = matchImages.Length - 1;
        }

        //assign match thinger stuff
        selfAudio.clip = matchClip;

        bool print = false;

        if(imageIndex < 0)
        {
            print = true;
        }

        if(imageIndex >= matchImages.Length)
        {
            print = true;
        }

        if (print)
        {
            MonoBehaviour.print("Match Index : " + imageIndex);
            MonoBehaviour.print("Match Index : " + matchNumber);
        }

        selfImage.sprite = matchImages[imageIndex];

        //play match emit animation and sound
        selfAudio.Play();
        selfAnim.Play("MatchXAnim", PlayMode.StopAll);

        Invoke("ToManaBar", 1.0f);
    }

    //start action
    private void ToManaBar()
    {
        //translate to manna bar
        startPos = transform.position;
        endPos = startPos;

        Vector3 manaTarget = BoardVisualizer.Instance.GetManaEnergyCentralPos();
        endPos.x = manaTarget.x;
        // Only x and y follow the mana bar position; z keeps its start value.
        endPos.y = manaTarget.y;

        //start moving
        time = 0.3f;

        startTime = Time.time;
        enabled = true;
    }

    private void Update()
    {
        Vector3 newPos = LinearMove(DeltaTime());
        transform.position = newPos;

        // DeltaTime clamps to exactly 1.0 once 0.3 seconds have passed, so this equality reliably
        // ends the move; 0.15 seconds in, it returns 0.5 and the badge is halfway.
        if(DeltaTime() == 1.0f)
        {
            enabled = false;
            transform.position = endPos;

            ReportFinishMana();
            selfAnim.Play("MatchXDismissed", PlayMode.StopAll);
        }
    }

    void DestroyMatchX()
    {
        Destroy(gameObject);
    }

    private void ReportFinishMana()
    {
        BoardLogic.Instance.ReportManaEnergy(matchNumb);
    }

    private float DeltaTime()
    {
        float deltaTime = (Time.time - startTime);

        if (deltaTime < time)
        {
            return deltaTime / time;
        }

        return 1.0f;
    }

    private Vector3 LinearMove(float delta)
    {
        Vector3 pos = startPos;

        pos.x = Mathf.Lerp(startPos.x, endPos.x, delta);
        pos.y = Mathf.Lerp(startPos.y, endPos.y, delta);

        return pos;
    }
}
