/*
 * Picks the clip for a SoundType and plays it through the AudioSource on the given object, which
 * must have one.
 */
using UnityEngine;

public class SoundEffectControl : MonoBehaviour
{
    //Class members
    public AudioClip match3;
    public AudioClip match3plus;
    public AudioClip bubblePop;
    public AudioClip chainBreak;
    public AudioClip tileGet;
    public AudioClip ScoreAdd;
    public AudioClip goalDone;

    // Use this for initialization
    void Start()
    {
    }

    //Caller methods
    public void PlaySound(SoundType type, GameObject obj)
    {
        AudioSource audio = obj.GetComponent<AudioSource>();
        // SoundType values not matched below fall back to match3.
        AudioClip targetClip = match3;

        if (type == SoundType.MATCH3)
            targetClip = match3;
        else if (type == SoundType.MATCH3PLUS)
            targetClip = match3plus;
        else if (type == SoundType.BUBBLEPOP)
            targetClip = bubblePop;
        else if (type == SoundType.CHAINBREAK)
            targetClip = chainBreak;
        else if (type == SoundType.TILEGET)
            targetClip = tileGet;
        else if (type == SoundType.SCOREADD)
            targetClip = ScoreAdd;
        else if (type == SoundType.GOALDONE)
            targetClip = goalDone;

        // Setting the clip and calling Play restarts that source, cutting off whatever it was
        // playing.
        audio.clip = targetClip;
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
