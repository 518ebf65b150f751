/*
 * The look of the board. It holds the tile scale, shows and hides the tiles container, and tells
 * where the mana bar's energy centre is in the world. ShowBoard and HideBoard switch the container
 * on or off at once; with animate true they play the container's BoardShow or BoardHide clip, and
 * HideBoard waits for that clip before switching it off. Instance is set in Awake.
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

    public void ShowBoard(bool animate)
    {
        CancelInvoke("DeactivateTiles");
        tilesContainer.gameObject.SetActive(true);
        if (animate)
        {
            tilesContainer.GetComponent<Animation>().Play("BoardShow", PlayMode.StopAll);
        }
    }

    public void HideBoard(bool animate)
    {
        if (animate)
        {
            Animation tilesAnim = tilesContainer.GetComponent<Animation>();
            tilesAnim.Play("BoardHide", PlayMode.StopAll);
            Invoke("DeactivateTiles", tilesAnim.GetClip("BoardHide").length);
        }
        else
        {
            DeactivateTiles();
        }
    }

    private void DeactivateTiles()
    {
        tilesContainer.gameObject.SetActive(false);
    }

    public Vector3 GetManaEnergyCentralPos()
    {
        return manaEnergyCenter.position;
    }
}
