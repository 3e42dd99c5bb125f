/*
 * One entry of the wing refine panel. awake looks up its label, attribute grid and effect child by
 * name, and SetUI and Reset use those references. Both therefore throw NullReferenceException if
 * awake has not run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 翅膀精炼面板的一栏：名字和属性；awake 由 WingWindow 在取到组件后调用
/// </summary>
public class WingRefineItem : MonoBehaviour
{
    private UILabel m_lbName;
    private UIGrid m_gridAttribute;
    /// <summary>
    /// 精炼成功的特效
    /// </summary>
    private GameObject m_goEffect;
    private List<PetAttributeInfo> m_AttributeObjList = new List<PetAttributeInfo>();

    public void awake()
    {
        m_lbName = MGUtility.GetCompt<UILabel>(gameObject, "lb_Name");
        m_gridAttribute = MGUtility.GetCompt<UIGrid>(gameObject, "Grid_Attribute");
        m_goEffect = MGUtility.GetObj(gameObject, "Effect");
    }

    /// <summary>
    /// showAttribute 为 false 时只显示名字
    /// </summary>
    public void SetUI(CWingInfo info, bool showAttribute = true)
    {
        // A null info returns early and leaves the previous name and attributes on screen.
        if (info == null)
        {
            return;
        }
        m_lbName.text = StringX.GetStringX(info.strName);
        m_gridAttribute.gameObject.SetActive(showAttribute);
        if (showAttribute)
        {
            // The list is kept across calls and passed by ref, so CreateAndSetAttributeCell can
            // reuse or replace the cells from the last call.
            AttributeUtility.CreateAndSetAttributeCell(m_gridAttribute, info.AttributeDic, ref m_AttributeObjList);
        }
    }

    /// <summary>
    /// 打开精炼面板时收起上次的精炼特效
    /// </summary>
    public void Reset()
    {
        m_goEffect.SetActive(false);
    }
}
