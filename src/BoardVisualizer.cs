/*
 * The look of the board. It holds the tile scale, shows and hides the tiles container, and tells
 * where the mana bar's energy centre is in the world. ShowBoard and HideBoard switch the container
 * on or off at once. Instance is set in Awake.
 */
using UnityEngine;

public class BoardVisualizer : MonoBehaviour
{
    public static BoardVisualizer Instance;

    //Inspector obj
    public float tileScale;
    public Transform tilesContainer;
    public Transform manaEnergyCenter;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Every caller passes false; the container is switched on at once.
    /// </summary>
    public void ShowBoard(bool animate)
    {
        tilesContainer.gameObject.SetActive(true);
    }

    public void HideBoard(bool animate)
    {
        tilesContainer.gameObject.SetActive(false);
    }

    public Vector3 GetManaEnergyCentralPos()
    {
        return manaEnergyCenter.position;
    }
}
