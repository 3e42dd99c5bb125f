// Replaces NGUI's UIGrid (written from the game's calls): lays its active children out in rows
// (Horizontal) or columns (Vertical) of cellWidth x cellHeight, maxPerLine to a line (0: one line),
// sorted by name or by onCustomSort if asked, the whole placed about the grid's pivot.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;
    public Comparison<Transform> onCustomSort;

    /// <summary>The active children in layout order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                list.Add(t);
            }
        }
        Comparison<Transform> cmp = null;
        if (sorting == Sorting.Alphabetic)
        {
            cmp = (a, b) => string.CompareOrdinal(a.name, b.name);
        }
        else if (onCustomSort != null)
        {
            cmp = onCustomSort;
        }
        if (cmp != null)
        {
            list = list.OrderBy(t => t, Comparer<Transform>.Create(cmp)).ToList();
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    public int GetIndex(Transform trans)
    {
        return GetChildList().IndexOf(trans);
    }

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
        List<Transform> list = GetChildList();
        Vector3[] pos = new Vector3[list.Count];
        float minX = 0f, maxX = 0f, minY = 0f, maxY = 0f;
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            float z = list[i].localPosition.z;
            pos[i] = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            minX = Mathf.Min(minX, pos[i].x);
            maxX = Mathf.Max(maxX, pos[i].x);
            minY = Mathf.Min(minY, pos[i].y);
            maxY = Mathf.Max(maxY, pos[i].y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        // The pivot point of the laid-out cells goes to the grid's origin (TopLeft: the first cell).
        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        float dx = -Mathf.Lerp(minX, maxX, po.x);
        float dy = -Mathf.Lerp(minY, maxY, po.y);
        for (int i = 0; i < list.Count; ++i)
        {
            list[i].localPosition = new Vector3(pos[i].x + dx, pos[i].y + dy, pos[i].z);
        }
    }
}
