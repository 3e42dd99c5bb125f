/*
 * Shows one won lottery reward as an icon; item ids without config data leave the icon unchanged.
 */
using UnityEngine;

/// <summary>
/// 限时抽奖抽中的一件奖励
/// </summary>
public class LimitLotteryGetAwardItem : MonoBehaviour
{
    public AwardIcon m_Icon;

    public void SetUI(ushort itemId, ushort count)
    {
        CItem item = Single<GameConfig>.Instance.GetItemInfo(itemId);
        if (item == null)
        {
            return;
        }
        m_Icon.InitICon(item, true, false, count);
    }
}
