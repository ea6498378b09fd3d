using UnityEngine;
using UnityEngine.UI;

// Fixes the problem with dragging your finger across scrollable grid panels

public class GridDrag : MonoBehaviour
{
    public ScrollRect scrollRect;
    public bool coverTouch1;
    public bool coverTouch2;
    public bool isDragged = true;
    public bool isTouch;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0)) {
            isTouch = true;
            // While pressed, any scroll movement marks isDragged.
            scrollRect.onValueChanged.AddListener(scrollRectCallBack);
        }
        else {
            isTouch = false;
        }

        if (!Input.GetMouseButton(0)) {
            // After release, isDragged stays true while either cover flag is set.
            if (!coverTouch2 && !coverTouch1) {
                isDragged = false;
            }
            scrollRect.onValueChanged.RemoveListener(scrollRectCallBack);
        }
    }

    void scrollRectCallBack(Vector2 value) {
        isDragged = true;
    }
}
