/*
 * Fills one rank row of lottery rewards: the rank text, then the icon slots, all hidden first and
 * then filled left to right with gold, gems and items through SetIcon, which advances a shared
 * slot counter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 限时抽奖排名奖励的一行：名次范围和奖励（金币、钻石、物品）
/// </summary>
public class LimitLotteryAwardItem : MonoBehaviour
{
    public UILabel m_lbRank;
    public AwardIcon[] m_IconArray;

    private int m_Index;

    public void SetUI(CLimitLotteryAwardInfo info)
    {
        // Ranks 4 to 10 show as "4-10"; a single rank 3 shows as "3".
        m_lbRank.text = info.usFrom == info.usTo ? info.usFrom.ToString() : string.Format("{0}-{1}", info.usFrom, info.usTo);
        for (int i = 0; i < m_IconArray.Length; i++)
        {
            // Hides every slot first, so rewards from an earlier SetUI do not stay visible.
            m_IconArray[i].gameObject.SetActive(false);
        }
        m_Index = 0;
        // A zero amount leaves no icon, so the remaining rewards move left.
        if (info.uiGold != 0)
        {
            SetIcon(GameGlobal.goldItemID, info.uiGold);
        }
        if (info.uiGem != 0)
        {
            SetIcon(GameGlobal.gemItemID, info.uiGem);
        }
        foreach (KeyValuePair<ushort, ushort> pair in info.GetItemMap)
        {
            SetIcon(pair.Key, pair.Value);
        }
    }

    private void SetIcon(ushort itemId, uint count)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        // Unknown item ids take no slot; rewards beyond the last slot are dropped.
        if (item == null || m_Index >= m_IconArray.Length)
        {
            return;
        }
        m_IconArray[m_Index].gameObject.SetActive(true);
        m_IconArray[m_Index].InitICon(item, false, false, count);
        m_Index++;
    }
}
