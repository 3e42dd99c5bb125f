// Replaces NGUI's UIPanel (written from the game's calls): keeps depth, sorting order, render queue
// and the clip region (centre and size, moved by clipOffset as a scroll view scrolls), anchors its
// clip region to other objects, and runs the sort behaviours registered with it. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public enum RenderQueue
    {
        Automatic,
    }

    /// <summary>One side of the clip region: a point between the target's edges plus pixels.</summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public float absolute;

        public void Set(Transform t, float rel, float abs)
        {
            target = t;
            relative = rel;
            absolute = abs;
        }
    }

    public int depth;
    public int sortingOrder;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    /// <summary>Centre (x, y) and size (z, w) of the clip region.</summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipOffset;
    public Vector2 clipSoftness;

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    List<MonoBehaviour> m_listSort = new List<MonoBehaviour>();

    /// <summary>The clip region as it stands, offset by the scrolling.</summary>
    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    public Vector2 GetViewSize()
    {
        return new Vector2(baseClipRegion.z, baseClipRegion.w);
    }

    /// <summary>
    /// How far a content spanning min..max (in the panel's space) must move to lie inside the clip
    /// region: content larger than the region must cover it, smaller content must stay inside it.
    /// </summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float x = ConstrainAxis(min.x, max.x, cr.x - cr.z * 0.5f, cr.x + cr.z * 0.5f);
        float y = ConstrainAxis(min.y, max.y, cr.y - cr.w * 0.5f, cr.y + cr.w * 0.5f);
        return new Vector3(x, y, 0f);
    }

    static float ConstrainAxis(float min, float max, float viewMin, float viewMax)
    {
        if (max - min > viewMax - viewMin)
        {
            if (min > viewMin) return viewMin - min;
            if (max < viewMax) return viewMax - max;
        }
        else
        {
            if (min < viewMin) return viewMin - min;
            if (max > viewMax) return viewMax - max;
        }
        return 0f;
    }

    /// <summary>Sets each anchored side of the clip region from its target's widget bounds.</summary>
    public void UpdateAnchors()
    {
        Vector4 cr = finalClipRegion;
        float left = AnchorValue(leftAnchor, true, cr.x - cr.z * 0.5f);
        float right = AnchorValue(rightAnchor, true, cr.x + cr.z * 0.5f);
        float bottom = AnchorValue(bottomAnchor, false, cr.y - cr.w * 0.5f);
        float top = AnchorValue(topAnchor, false, cr.y + cr.w * 0.5f);
        baseClipRegion = new Vector4((left + right) * 0.5f - clipOffset.x, (bottom + top) * 0.5f - clipOffset.y, right - left, top - bottom);
    }

    float AnchorValue(AnchorPoint ap, bool horizontal, float current)
    {
        if (ap.target == null)
        {
            return current;
        }
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, ap.target);
        return horizontal ? Mathf.Lerp(b.min.x, b.max.x, ap.relative) + ap.absolute
                          : Mathf.Lerp(b.min.y, b.max.y, ap.relative) + ap.absolute;
    }

    public void AddUISort(MonoBehaviour sort)
    {
        if (!m_listSort.Contains(sort))
        {
            m_listSort.Add(sort);
        }
    }

    public void RemoveUISort(MonoBehaviour sort)
    {
        m_listSort.Remove(sort);
    }

    void Update()
    {
        if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
        {
            UpdateAnchors();
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < m_listSort.Count; ++i)
        {
            if (m_listSort[i] != null)
            {
                m_listSort[i].SendMessage("UpdateSortUI", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
