/*
 * Marks cheat mode. While this component is enabled, FPSChanger lets F5 show the FPS readout.
 * path is the folder, ending in a separator, that holds the CustomStage folder read by the main
 * menu's custom stage button.
 */
using UnityEngine;

public class CheatControl : MonoBehaviour
{
    public string path;
}
