/*
 * Floating combat text: the Add methods all go through Create, which builds a label under this
 * object and records its start time and motion settings. Update then drives every live entry from
 * its elapsed fraction of LIFE_TIME, moving, scaling and fading it, and destroys it when the time
 * is up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗飘字: 在本物体下生成文字, 向上飘起并淡出后销毁.
/// fSpeed 为横向漂移(暴击为负, 往另一边飘), bMove 为是否飘动, iDepth 为文字层级, bCrit 时文字先放大再缩回.
/// </summary>
public class HUDTextManager : MonoBehaviour
{
    /// <summary>
    /// Per-label state; vStart and fStartTime are fixed at creation and every frame is computed
    /// from them.
    /// </summary>
    private class CEntry
    {
        public UILabel Label;
        public Vector3 vStart;
        public float fStartTime;
        public float fSpeed;
        public bool bMove;
        public bool bCrit;
    }

    /// <summary>
    /// 每条飘字存在的时间(秒)
    /// </summary>
    private const float LIFE_TIME = 1f;

    /// <summary>
    /// 上飘的距离(界面坐标)
    /// </summary>
    private const float RISE_HEIGHT = 80f;

    private List<CEntry> m_listEntry = new List<CEntry>();

    public void Add(string text, Color color, float fSpeed, int iFontSize, Vector3 vPos, bool bMove, int iDepth, bool bCrit = false)
    {
        // Passing the base color as both gradient ends makes Create turn the gradient off.
        Create(text, color, color, color, fSpeed, iFontSize, vPos, bMove, iDepth, bCrit);
    }

    /// <summary>
    /// 渐变色文字(上, 下两种颜色)
    /// </summary>
    public void Add(string text, Color color, float fSpeed, int iFontSize, Vector3 vPos, bool bMove, Color top, Color bottom, int iDepth)
    {
        Create(text, color, top, bottom, fSpeed, iFontSize, vPos, bMove, iDepth, false);
    }

    /// <summary>
    /// 拾取金币的飘字(渐变色)
    /// </summary>
    public void AddGold(string text, Color color, float fSpeed, int iFontSize, Vector3 vPos, bool bMove, int iDepth, Color top, Color bottom, bool bCrit)
    {
        Create(text, color, top, bottom, fSpeed, iFontSize, vPos, bMove, iDepth, bCrit);
    }

    private void Create(string text, Color color, Color top, Color bottom, float fSpeed, int iFontSize, Vector3 vPos, bool bMove, int iDepth, bool bCrit)
    {
        // Null or empty text creates nothing and adds no entry.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        GameObject go = new GameObject("HUDText");
        // Uses the manager's layer so the same UI camera renders the new label.
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = vPos;
        go.transform.localScale = Vector3.one;
        UILabel label = go.AddComponent<UILabel>();
        label.text = text;
        label.color = color;
        label.fontSize = iFontSize;
        label.depth = iDepth;
        // The gradient is enabled only when the top or bottom color differs from the base color.
        label.applyGradient = top != color || bottom != color;
        label.gradientTop = top;
        label.gradientBottom = bottom;
        m_listEntry.Add(new CEntry { Label = label, vStart = vPos, fStartTime = Time.time, fSpeed = fSpeed, bMove = bMove, bCrit = bCrit });
    }

    void Update()
    {
        // Walks backwards so RemoveAt does not shift entries that are still to be visited.
        for (int i = m_listEntry.Count - 1; i >= 0; i--)
        {
            CEntry entry = m_listEntry[i];
            // For example, 0.25 s after creation with LIFE_TIME 1 the rate is 0.25.
            float fRate = (Time.time - entry.fStartTime) / LIFE_TIME;
            // Entries whose label was destroyed elsewhere are dropped along with expired ones.
            if (entry.Label == null || fRate >= 1f)
            {
                if (entry.Label != null)
                {
                    Destroy(entry.Label.gameObject);
                }
                m_listEntry.RemoveAt(i);
                continue;
            }
            if (entry.bMove)
            {
                // With fSpeed 0.5 at rate 0.5 the label sits 20 units to the side and 40 units up
                // from its start.
                entry.Label.transform.localPosition = entry.vStart + new Vector3(entry.fSpeed * RISE_HEIGHT * fRate, RISE_HEIGHT * fRate, 0f);
            }
            if (entry.bCrit)
            {
                // The scale grows from 1 to 1.5 over the first 20% of the lifetime, then shrinks
                // back: at rate 1 it is 1.5 - 0.8 * 0.625 = 1.0.
                float fScale = fRate < 0.2f ? 1f + fRate * 2.5f : 1.5f - (fRate - 0.2f) * 0.625f;
                entry.Label.transform.localScale = Vector3.one * fScale;
            }
            // 后一半时间淡出
            entry.Label.alpha = fRate < 0.5f ? 1f : (1f - fRate) * 2f;
        }
    }
}
