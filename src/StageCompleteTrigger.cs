/*
 * Plays the stage-complete sound and the CompleteTextEnter clip. TriggerCompleteWindow asks the
 * BoardLogic above this object to shake the board; InitVars must have cached all three at Start.
 */
using UnityEngine;

public class StageCompleteTrigger : MonoBehaviour
{
    //Self
    private Animation selfAnim;
    private AudioSource selfAudio;

    //External
    private BoardLogic logicCenter;

    // Use this for initialization
    void Start()
    {
        this.InitVars();
    }
    private void InitVars()
    {
        this.selfAnim = this.GetComponent<Animation>();
        this.selfAudio = this.GetComponent<AudioSource>();

        this.logicCenter = this.GetComponentInParent<BoardLogic>();
    }

    //Caller method
    public void TriggerStageComplete()
    {
        this.selfAudio.Play();
        this.selfAnim.Play("CompleteTextEnter", PlayMode.StopAll);
    }
    public void TriggerCompleteWindow()
    {
        this.logicCenter.TriggerBoardShake();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
