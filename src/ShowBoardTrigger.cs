/*
 * Finds the BoardVisualizer above this object at Start, and when TriggerShowBoard runs, calls its
 * ShowBoard with false.
 */
using UnityEngine;

public class ShowBoardTrigger : MonoBehaviour
{
    //Extenal object
    private BoardVisualizer visualizer;

    // Use this for initialization
    void Start()
    {
        this.InitVars();
    }
    private void InitVars()
    {
        this.visualizer = this.GetComponentInParent<BoardVisualizer>();
    }
    private void TriggerShowBoard()
    {
        this.visualizer.ShowBoard(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
