/*
 * Plain data holder that pairs a board position with a shuffled position, object and chip number;
 * it is not a component.
 */
using UnityEngine;

public class ShuffleData : Object
{
    //Public values
    public Vector2 pos { get; set; }
    public Vector2 suffledPos { get; set; }
    public GameObject suffledObj { get; set; }
    public int suffledChip { get; set; }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
