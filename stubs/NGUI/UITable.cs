// Replaces NGUI's UITable (written from the game's calls): lays its active children out top-down in
// `columns` columns (0: one row), each cell as large as the widest/tallest widget bounds in its
// column/row, with `padding` on every side of a cell.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns = 1;
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = (list.Count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; ++i)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
            {
                int i = r * cols + c;
                // The top-left corner of the child's widgets goes to the top-left of its cell.
                list[i].localPosition = new Vector3(x + padding.x - bounds[i].min.x,
                    y - padding.y - bounds[i].max.y, list[i].localPosition.z);
                x += colWidth[c] + padding.x * 2f;
            }
            y -= rowHeight[r] + padding.y * 2f;
        }
    }
}
