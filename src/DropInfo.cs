/*
 * Reusable strip of reward icons. awake must run first to find the Grid and load the AwardIcon
 * prefab. Both SetUI overloads number their icons from 0 through GetIcon, which reuses pooled
 * icons or instantiates more. Each ends with HideFrom, which hides the surplus icons and
 * repositions the grid. Icons are never destroyed here, so the list only grows to the size of the
 * largest reward set shown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖励图标列表: 关卡掉落 (只有物品ID), 或活动奖励 (金币, 钻石, 物品及数量). 图标排在子节点 Grid 下,
/// 用到多少个就显示多少个, 多余的隐藏. 使用前由持有者调用 awake.
/// </summary>
public class DropInfo : MonoBehaviour
{
    private UIGrid m_Grid;
    private GameObject m_preAwardIcon;
    private List<AwardIcon> m_IconList = new List<AwardIcon>();

    public void awake()
    {
        m_Grid = MGUtility.GetCompt<UIGrid>(gameObject, "Grid");
        m_preAwardIcon = Resources.Load("AwardIcon") as GameObject;
    }

    /// <summary>
    /// 关卡可能掉落的物品
    /// </summary>
    public void SetUI(List<ushort> rewards)
    {
        int index = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(rewards[i]);
            if (item == null)
            {
                // Unknown IDs are logged and skipped without using up an icon slot.
                Debug.LogError(" Item not Find ID: " + rewards[i]);
                continue;
            }
            // Level drops always use full scale, no name, no count and no drag.
            GetIcon(index++, 1f, false).InitICon(item, false);
        }
        HideFrom(index);
    }

    /// <summary>
    /// 活动奖励: fScale 是图标的缩放, bShowName 显示物品名, bDrag 让图标能拖动所在的滚动列表
    /// </summary>
    public void SetUI(CBonus bonus, float fScale, bool bShowName, bool bDrag = false)
    {
        int index = 0;
        // Gold and gem come first, each only when nonzero; gold 100, gem 0 and two items give
        // three icons, gold first and then the items.
        if (bonus.uiGold != 0)
        {
            GetIcon(index++, fScale, bDrag).InitICon(Single<GameConfig>.Instance.GetItemInfo(GameGlobal.goldItemID), bShowName, false, bonus.uiGold);
        }
        if (bonus.uiGem != 0)
        {
            GetIcon(index++, fScale, bDrag).InitICon(Single<GameConfig>.Instance.GetItemInfo(GameGlobal.gemItemID), bShowName, false, bonus.uiGem);
        }
        foreach (KeyValuePair<ushort, ushort> pair in bonus.GetItemMap)
        {
            CItem item = Single<GameConfig>.Instance.GetItemInfo(pair.Key);
            if (item == null)
            {
                Debug.LogError(" Item not Find ID: " + pair.Key);
                continue;
            }
            GetIcon(index++, fScale, bDrag).InitICon(item, bShowName, false, pair.Value);
        }
        HideFrom(index);
    }

    /// <summary>
    /// 取第 index 个图标, 不够时新建一个放到 Grid 下
    /// </summary>
    private AwardIcon GetIcon(int index, float fScale, bool bDrag)
    {
        if (index >= m_IconList.Count)
        {
            GameObject go = Instantiate(m_preAwardIcon) as GameObject;
            MGUtility.Attach(m_Grid.gameObject, go);
            m_IconList.Add(go.GetComponent<AwardIcon>());
        }
        AwardIcon icon = m_IconList[index];
        icon.gameObject.SetActive(true);
        // Scale is set on every call because a reused icon may still have the scale from an
        // earlier call.
        icon.transform.localScale = Vector3.one * fScale;
        // The drag component is only added here and never removed, so an icon that was once
        // draggable stays draggable.
        if (bDrag && icon.GetComponent<UIDragScrollView>() == null)
        {
            icon.gameObject.AddComponent<UIDragScrollView>();
        }
        return icon;
    }

    private void HideFrom(int index)
    {
        for (int i = index; i < m_IconList.Count; i++)
        {
            m_IconList[i].gameObject.SetActive(false);
        }
        // Repositions after the active set changes so the grid lays out again.
        m_Grid.Reposition();
    }
}
