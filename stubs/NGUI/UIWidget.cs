// Replaces NGUI's UIWidget (written from the game's calls): a rectangle of the interface that keeps
// its colour, alpha, depth, size and pivot. Nothing is drawn here.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Left,
        Center,
        Right,
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;

    /// <summary>No renderer here, so no draw call is ever made for a widget: stays null.</summary>
    public UIDrawCall drawCall;

    protected int mWidth = 100;
    protected int mHeight = 100;

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    /// <summary>Where the pivot lies inside the rectangle: (0,0) bottom-left, (1,1) top-right.</summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(pivot); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>Snaps the position to whole pixels; sprites and textures also take their own size.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    /// <summary>Asks for a redraw of the widget; there is no drawing here.</summary>
    public void MarkAsChanged()
    {
    }
}

/// <summary>Replaces NGUI's UIDrawCall: the render queue the game reads.</summary>
public class UIDrawCall
{
    public int renderQueue;
}
