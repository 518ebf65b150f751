/*
 * Scrolls the map while the pointer rests on this object's collider, since Unity calls OnMouseOver
 * every frame then; Left steps the shared MapScroller left and Right steps it right.
 */
using UnityEngine;

public class MapScrollTrigger : MonoBehaviour
{
    public ScrollDirection direction;

    private void Start()
    {
        print("Lalalalalal");
    }

    private void OnMouseOver()
    {
        if (MapScroller.Instance)
        {
            if (direction == ScrollDirection.Left)
            {
                MapScroller.Instance.ManualScroll(true);
            }
            if (direction == ScrollDirection.Right)
            {
                MapScroller.Instance.ManualScroll(false);
            }
        }
    }
}
