/*
 * Plays the opening or the ending story, as storyType says. Start plays the Animation's clip and
 * ends the story when it has run its length; EndStory may also be called early to skip. Ending the
 * opening sets openingMovie, saves, loads the stage design and goes to gameplay; ending the ending
 * sets endingMovie, saves and goes back to the main menu. The story ends only once.
 */
using UnityEngine;

public class StoryControl : MonoBehaviour
{
    public StoryType storyType;

    private bool ended;

    // Use this for initialization
    void Start()
    {
        Animation storyAnim = GetComponent<Animation>();
        storyAnim.Play();
        Invoke("EndStory", storyAnim.clip.length);
    }

    public void EndStory()
    {
        if (ended)
        {
            return;
        }
        ended = true;
        CancelInvoke("EndStory");

        GameManager gameManager = GameManager.Instance;
        SceneChanger sceneChanger = gameManager.GetComponent<SceneChanger>();
        if (storyType == StoryType.Opening)
        {
            gameManager.openingMovie = true;
            gameManager.SaveCurrentPlayerData();
            gameManager.LoadStageDesign();
            sceneChanger.ChangeToGameplayScene();
        }
        else
        {
            gameManager.endingMovie = true;
            gameManager.SaveCurrentPlayerData();
            sceneChanger.ChangeToMainScene();
        }
    }
}
