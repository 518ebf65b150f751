/*
 * Connects the option sliders to the player's settings. Start sets the "SFX" and "Music"
 * CustomSliders below it from the GameManager's volumes; their own Start must have run first.
 * SliderChanged puts a slider's new value into that volume, applies it through ChangePlayerOption
 * and saves the current player.
 */
using UnityEngine;

public class OptionsControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameManager gameManager = GameManager.Instance;
		CustomSlider[] sliders = GetComponentsInChildren<CustomSlider>();
		for (int i = 0; i < sliders.Length; i++) {
			if(sliders[i].name == "SFX"){
				sliders[i].InitValue(gameManager.sfxVolume);
			} else if(sliders[i].name == "Music"){
				sliders[i].InitValue(gameManager.musicVolume);
			}
		}
	}

	public void SliderChanged(string sliderName, int value){
		GameManager gameManager = GameManager.Instance;
		int sfxVolume = gameManager.sfxVolume;
		int musicVolume = gameManager.musicVolume;
		if(sliderName == "SFX"){
			sfxVolume = value;
		} else if(sliderName == "Music"){
			musicVolume = value;
		}
		gameManager.ChangePlayerOption(gameManager.sfx, gameManager.music, gameManager.fullscreen, gameManager.tutorial, sfxVolume, musicVolume);
		gameManager.SaveCurrentPlayerData();
	}
}
