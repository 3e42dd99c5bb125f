/*
 * Keeps every child renderer's materials one render queue above a background widget's draw call,
 * so these renderers draw just over that NGUI widget. The behavior is added to its panel's list
 * through InitPanel or OnEnable and removed on disable or destroy. UpdateSortUI does the sorting
 * using the renderers cached in Awake or Refresh.
 */
using System;
using UnityEngine;

public class UISortBehavior : MonoBehaviour
{
    public UIPanel panel = null;
	public UIWidget backWidget = null;
    /// <summary>
    /// Not serialized, so the renderer cache is rebuilt at runtime instead of being saved.
    /// </summary>
    [NonSerialized]
	Renderer[] m_renderer;

	public void Reset()
	{
		Awake();
	}

    void Awake()
    {
        m_renderer = GetComponentsInChildren<Renderer>();
    }

    /// <summary>
    /// Call after child renderers are added or removed; UpdateSortUI only touches the cached list.
    /// </summary>
    public void Refresh()
    {
        m_renderer = GetComponentsInChildren<Renderer>();
    }

    public void InitPanel(UIPanel p)
    {
        panel = p;
		if(panel != null)
		{
			panel.AddUISort(this);	
		}
    }

    void OnDestroy()
    {
		if(panel != null)
		{
	        panel.RemoveUISort(this);
		}
    }

    public void OnEnable()
    {
		if(panel != null)
		{
	        panel.AddUISort(this);
		}
    }

    public void OnDisable()
    {
        // Disabling removes the behavior from the panel in the same way destruction does.
        OnDestroy();
    }

    public void UpdateSortUI()
    {
		// Skips the update while inactive, unconfigured, or before the widget has a draw call.
		if (!gameObject.activeSelf || backWidget == null || backWidget.drawCall == null || panel == null)
        {
            return;
        }

		//sort here
		int baseQ = backWidget.drawCall.renderQueue + 1;
		foreach(Renderer r in m_renderer)
		{
			if(null == r)
			{
				continue;
			}
			foreach(Material m in r.materials)
			{
				// Writes only when the queue differs from the target.
				if(m.renderQueue != baseQ)
				{
					m.renderQueue = baseQ;
				}
			}
		}
    }
}
