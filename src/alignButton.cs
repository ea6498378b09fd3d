/*
 * Tracks whether the pointer is over this object's collider: OnMouseOver sets hover on every frame
 * the mouse is over it, and exit clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class alignButton : MonoBehaviour
{
    public bool hover;

    private void OnMouseExit()
    {
        hover = false;
    }
    private void OnMouseOver()
    {
        Debug.Log("MouseOver");
        hover = true;
    }
    private void OnMouseEnter()
    {
        Debug.Log("MouseEnter");
    }
}
