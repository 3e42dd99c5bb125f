/*
 * Fills a fixed row of child slots around a centre slot. awake collects the children and picks the
 * centre; RePosition then maps each slot to the data index at the same offset from the current
 * index, hides slots that fall outside the data, and hands visible ones to onInitializeItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 横排的时装格子: 子物体按顺序排开, 名为 mid 的一格对着当前选中的数据, 其他格子依次对前后的数据,
/// 超出数据范围的格子隐藏; 每格通过 onInitializeItem 填数据. CanClick 在播放效果时关掉点击.
/// </summary>
public class ItemController : MonoBehaviour
{
    /// <summary>
    /// Receives the slot object and the data index it now shows.
    /// </summary>
    public delegate void OnInitializeItem(GameObject go, int index);

    public OnInitializeItem onInitializeItem;

    public bool CanClick = true;

    private List<Transform> m_listChild = new List<Transform>();
    private int m_iMidIndex;
    private int m_iCurIndex;
    private int m_iCount;

    /// <summary>
    /// 收集格子, 找到中间格
    /// </summary>
    public void awake()
    {
        m_listChild.Clear();
        foreach (Transform child in transform)
        {
            m_listChild.Add(child);
        }
        // Without a child named mid, the centre is the middle slot: 2 for five children.
        m_iMidIndex = m_listChild.Count / 2;
        for (int i = 0; i < m_listChild.Count; i++)
        {
            if (m_listChild[i].name == "mid")
            {
                m_iMidIndex = i;
            }
        }
    }

    /// <summary>
    /// 数据有 iCount 条, 重新填所有格子
    /// </summary>
    public void RePosition(int iCount)
    {
        m_iCount = iCount;
        // Keeps the current index within the data; with iCount 0 it becomes 0 and every slot is
        // hidden.
        m_iCurIndex = Mathf.Clamp(m_iCurIndex, 0, Mathf.Max(0, iCount - 1));
        for (int i = 0; i < m_listChild.Count; i++)
        {
            // With five slots, centre 2 and current 0, the slots map to -2..2, so the first two
            // are hidden.
            int index = m_iCurIndex + i - m_iMidIndex;
            bool bShow = index >= 0 && index < m_iCount;
            m_listChild[i].gameObject.SetActive(bShow);
            if (bShow && onInitializeItem != null)
            {
                onInitializeItem(m_listChild[i].gameObject, index);
            }
        }
    }
}
