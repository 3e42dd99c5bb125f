/*
 * Base for panels built from a prefab. Show loads the prefab at resPath once, caches its transform
 * and runs InitUI. On each call it then rebinds button events and, when a transform exists,
 * activates it and runs OnEnable.
 */
using UnityEngine;

public abstract class MBase
{
    protected Transform m_ts;
    protected string resPath;

    public Transform CacheTransform
    {
        get { return this.m_ts; }
    }

    public void Show()
    {
        if (m_ts == null && Load())
        {
            InitUI();
        }
        InitBtnEvent();
        if (m_ts)
        {
            m_ts.gameObject.SetActive(true);
            OnEnable();
        }
    }


    protected bool Load()
    {
        if (string.IsNullOrEmpty(resPath))
        {
            Debug.LogError("resPath is none");
            return false;
        }
        var go = GameGlobal.InstanceGameObject(Resources.Load(resPath));
        m_ts = go.transform;
        // Stays inactive until Show has run InitUI and InitBtnEvent.
        m_ts.gameObject.SetActive(false);
        return true;
    }
    protected virtual void InitUI() { }
    protected virtual void InitBtnEvent() { }
    public virtual void OnEnable() { }
    protected virtual void Close() { }
}
