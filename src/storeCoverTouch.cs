/*
 * On click, calls ShopManager.Back when id is 0 or shuffle otherwise, then sets GridDrag.isDragged
 * on the Panel object.
 */
using UnityEngine;

public class storeCoverTouch : MonoBehaviour
{
    public GameObject manger;
    public int id;
    private void OnMouseDown()
    {
        if (id == 0)//back
        {
            manger.GetComponent<ShopManager>().Back();
        }
        else//mix up
        {
            manger.GetComponent<ShopManager>().shuffle();
        }

        GameObject.Find("Panel").GetComponent<GridDrag>().isDragged = true;


    }
}
