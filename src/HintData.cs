/*
 * One hint entry, matched by hintType and arguments, shown using text line textIndex.
 */
using UnityEngine;
[System.Serializable]
public class HintData {
    public TutorialType tutorialType;
    public TextAsset text;
    public int textIndex;
    public AudioClip audio;
    public Sprite image;

    public HintType hintType;
    public string arguments;



    public Transform placement;
}
