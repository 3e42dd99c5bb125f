// Replaces NGUI's UIScrollView (written from the game's calls): a panel whose content scrolls. Moving
// the content moves the object and shifts the panel's clipOffset the other way, so the clip region
// stays in place; ResetPosition brings the content's top-left to the clip region's top-left.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Unrestricted;
    public OnDragNotification onDragFinished;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>Bounds of the content's widgets in the scroll view's space.</summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform); }
    }

    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null)
        {
            return;
        }
        Bounds b = bounds;
        Vector4 cr = p.finalClipRegion;
        float dx = movement == Movement.Vertical ? 0f : cr.x - cr.z * 0.5f - b.min.x;
        float dy = movement == Movement.Horizontal ? 0f : cr.y + cr.w * 0.5f - b.max.y;
        MoveRelative(new Vector3(dx, dy, 0f));
    }

    /// <summary>Moves the content by d, keeping the clip region in place.</summary>
    internal void MoveRelative(Vector3 d)
    {
        transform.localPosition = transform.localPosition + d;
        UIPanel p = panel;
        if (p != null)
        {
            p.clipOffset = new Vector2(p.clipOffset.x - d.x, p.clipOffset.y - d.y);
        }
    }

    /// <summary>A drag on the content (UIDragScrollView) moves it along the allowed axes.</summary>
    internal void Drag(Vector2 delta)
    {
        MoveRelative(new Vector3(movement == Movement.Vertical ? 0f : delta.x, movement == Movement.Horizontal ? 0f : delta.y, 0f));
    }

    internal void DragFinished()
    {
        if (onDragFinished != null)
        {
            onDragFinished();
        }
    }
}
