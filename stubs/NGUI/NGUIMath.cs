// Replaces NGUI's NGUIMath (written from the game's calls): the bounds of the widgets under an
// object, in that object's own space.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Where a pivot lies inside a rectangle: (0,0) bottom-left, (1,1) top-right.</summary>
    internal static Vector2 GetPivotOffset(UIWidget.Pivot pivot)
    {
        switch (pivot)
        {
            case UIWidget.Pivot.TopLeft: return new Vector2(0f, 1f);
            case UIWidget.Pivot.Left: return new Vector2(0f, 0.5f);
            case UIWidget.Pivot.Right: return new Vector2(1f, 0.5f);
            default: return new Vector2(0.5f, 0.5f);
        }
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// <summary>Bounds of the enabled widgets under content, expressed in relativeTo's space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!w.enabled)
            {
                continue;
            }
            Vector2 po = w.pivotOffset;
            float x0 = -po.x * w.width;
            float y0 = -po.y * w.height;
            float[] xs = { x0, x0 + w.width };
            float[] ys = { y0, y0 + w.height };
            foreach (float x in xs)
            {
                foreach (float y in ys)
                {
                    Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(new Vector3(x, y, 0f)));
                    if (!any)
                    {
                        min = p;
                        max = p;
                        any = true;
                    }
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
