/*
 * Drives one guild function button. Awake caches the Btn child, its sprite and its label, and
 * InitData copies a GuildInfoItemData's label, icon, atlas and size onto them, binds the click
 * callback and refreshes the red dot. ShowRed reads the stored data, so InitData must run before
 * it. On destroy the click listener is removed and the button reference dropped.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 公会信息功能性物体
/// </summary>
public class GuildInfoItem : MonoBehaviour
{

    GuildInfoItemData m_data;

    GameObject m_childObj;
    GameObject m_obj;
    GameObject m_Btn;
    UISprite m_Spt;
    UILabel m_Label;

    public UISprite Spt
    {
        get
        {
            if (m_Spt == null)
            {
                m_Spt = MGUtility.GetCompt<UISprite>(m_obj, "Btn");
            }

            return m_Spt;
        }
    }

    void Awake()
    {
        Init();
    }
	
    void Start()
    {

    }

    public void ChangeSptName(string name)
    {
        if (m_Spt == null)
        {
            m_Spt = MGUtility.GetCompt<UISprite>(m_obj, "Btn");
        }
        m_Spt.spriteName = name;
    }

    /// <summary>
    /// 初始化物体
    /// </summary>
    /// <param name="data">按钮数据</param>
    /// <param name="dele">点击回调</param>
    public void InitData(GuildInfoItemData data, UIEventListener.VoidDelegate dele)
    {
        m_data = data;

        if (m_Spt == null)
        {
            m_Spt = MGUtility.GetCompt<UISprite>(m_obj, "Btn");
        }
        if (m_Label == null)
        {
            m_Label = MGUtility.GetCompt<UILabel>(m_obj, "Btn/Label");
        }
        if (m_Btn == null)
        {
            m_Btn = MGUtility.GetObj(m_obj, "Btn");
        }
        m_Label.text = m_data.BtnName;
        // Without an icon name, the prefab's sprite, atlas and size stay untouched; the atlas is
        // applied only when non-null and the size only when non-zero.
        if (!string.IsNullOrEmpty(m_data.IconName))
        {
            if (m_data.atlas != null)
                m_Spt.atlas = m_data.atlas;
            if (m_data.size != Vector2.zero)
            {
                m_Spt.width = (int)m_data.size.x;
                m_Spt.height = (int)m_data.size.y;
            }
            m_Spt.spriteName = m_data.IconName;
        }
        // Assignment replaces any earlier click handler, so calling InitData again rebinds rather
        // than stacks callbacks.
        UIEventListener.Get(m_Btn).onClick = dele;

        ShowRed();
    }

    /// <summary>
    /// 显示功能红点函数
    /// </summary>
    public void ShowRed()
    {
        // Skipped entirely when HomeWindow is not open; otherwise the red-dot state is applied to
        // this item's own GameObject.
        if (HomeWindow.Instance != null)
            HomeWindow.Instance.ShowRedPoint(m_data.IsShowRed(), new GameObject[] { gameObject });
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        Clear();
    }

    void Init()
    {
        m_obj = gameObject;
        m_Btn = MGUtility.GetObj(m_obj, "Btn");
        m_Spt = MGUtility.GetCompt<UISprite>(m_obj, "Btn");
        m_Label = MGUtility.GetCompt<UILabel>(m_obj, "Btn/Label");
    }

    void Clear()
    {
        UIEventListener.Remove(m_Btn);
        m_Btn = null;
    }
}
