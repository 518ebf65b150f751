/*
 * Keeps this AudioSource in step with the game's sound-effect settings. It applies them once at
 * Start and again whenever UpdateSFXVolume or UpdateSFXMute is called.
 */
using UnityEngine;

public class SFXControl : MonoBehaviour
{
    //self components
    private AudioSource selfAudio;

    // Use this for initialization
    void Awake()
    {
        this.selfAudio = this.GetComponent<AudioSource>();
    }
    void Start()
    {
        this.UpdateSFXVolume();
        this.UpdateSFXMute();
    }

    //Recieved
    public void UpdateSFXVolume()
    {
        int tempVolume = GameManager.Instance.sfxVolume;
        // The stored setting is divided by ten, so a setting of 7 gives volume 0.7.
        float volumeBe = (float)tempVolume / 10;
        this.selfAudio.volume = volumeBe;
    }

    public void UpdateSFXMute()
    {
        bool tempState = !GameManager.Instance.sfx;
        this.selfAudio.mute = tempState;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
