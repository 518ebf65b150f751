/*
 * Opens and closes the in-game pause menu. Showing it pauses the BoardLogic above this object,
 * turns on the Hider and plays the appear animation; resuming undoes each step. The main menu
 * button needs an object named SceneChanger in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{
    public Transform Hider;
    public Transform Window;
    private Animation windowAnim;

    // Use this for initialization
    void Start ()
    {
        windowAnim = Window.GetComponent<Animation>();
	}
	
    // Update is called once per frame
    void Update ()
    {
		
	}

    public void ShowMenu()
    {
        GetComponentInParent<BoardLogic>().PauseReport();
        Hider.gameObject.SetActive(true);
        windowAnim.Play("GameplayMenuAppear", PlayMode.StopAll);
    }

    public void ResumePressed()
    {
        GetComponentInParent<BoardLogic>().ResumeReport();
        Hider.gameObject.SetActive(false);
        windowAnim.Play("GameplayMenuDisappear", PlayMode.StopAll);
    }

    public void ToMainMenuPressed()
    {
        GameObject sceneObj = GameObject.Find("SceneChanger");
        
        SceneChanger sceneScript = sceneObj.GetComponent<SceneChanger>();
        sceneScript.ChangeToMainScene();
    }
}
