/*
 * Keeps the music AudioSource in step with the game's music settings. GameManager calls
 * UpdateBGMVolume and UpdateBGMMute whenever a player's options are loaded or changed.
 */
using UnityEngine;

public class BGMControl : MonoBehaviour
{
    //self components
    private AudioSource selfAudio;

    // Use this for initialization
    void Awake()
    {
        this.selfAudio = this.GetComponent<AudioSource>();
    }

    //Recieved
    public void UpdateBGMVolume()
    {
        int tempVolume = GameManager.Instance.musicVolume;
        // The stored setting is divided by ten, so a setting of 7 gives volume 0.7.
        float volumeBe = (float)tempVolume / 10;
        this.selfAudio.volume = volumeBe;
    }

    public void UpdateBGMMute()
    {
        bool tempState = !GameManager.Instance.music;
        this.selfAudio.mute = tempState;
    }
}
