/*
 * Shows and hides the score display. ShowScore turns on the Hider child and plays ScoreEnter, and
 * HideScore turns it off and plays ScoreExit, each stopping any clip already running. Start must
 * have cached both objects first.
 */
using UnityEngine;

public class ScoresControl : MonoBehaviour
{
    //External object
    private Transform hiderObj;

    //Self components
    private Animation selfAnim;

    // Use this for initialization
    void Start()
    {
        this.hiderObj = this.transform.Find("Hider");
        this.selfAnim = this.GetComponent<Animation>();
    }

    public void ShowScore()
    {
        this.hiderObj.gameObject.SetActive(true);
        this.selfAnim.Play("ScoreEnter", PlayMode.StopAll);
    }
    public void HideScore()
    {
        this.hiderObj.gameObject.SetActive(false);
        this.selfAnim.Play("ScoreExit", PlayMode.StopAll);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
