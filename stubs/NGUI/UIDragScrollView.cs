// Replaces NGUI's UIDragScrollView (written from the game's calls): dragging this object drags the
// scroll view it lies in, and letting go ends the drag.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView FindScrollView()
    {
        if (scrollView == null)
        {
            scrollView = GetComponentInParent<UIScrollView>();
        }
        return scrollView;
    }

    void OnDrag(Vector2 delta)
    {
        if (FindScrollView() != null)
        {
            scrollView.Drag(delta);
        }
    }

    void OnDragEnd()
    {
        if (FindScrollView() != null)
        {
            scrollView.DragFinished();
        }
    }
}
