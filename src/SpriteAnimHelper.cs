/*
 * Swaps the sprite shown by this object's SpriteRenderer; SetImage needs Start to have cached the
 * renderer first.
 */
using UnityEngine;

public class SpriteAnimHelper : MonoBehaviour
{
    //Component
    private SpriteRenderer selfSprite;

    // Use this for initialization
    void Start()
    {
        this.selfSprite = this.GetComponent<SpriteRenderer>();
    }
    
    //Recieved Method
    public void SetImage(Sprite spr)
    {
        this.selfSprite.sprite = spr;
    }
}
