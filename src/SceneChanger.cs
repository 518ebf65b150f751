/*
 * Loads the game's scenes by name. It sits on the persistent SceneChanger object beside the
 * GameManager, which Awake keeps alive across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ChangeToMainScene()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void ChangeToOpeningScene()
    {
        SceneManager.LoadScene("Opening");
    }

    public void ChangeToGameplayScene()
    {
        SceneManager.LoadScene("Gameplay");
    }

    public void ChangeToEndingScene()
    {
        SceneManager.LoadScene("Ending");
    }
}
