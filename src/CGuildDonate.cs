using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会捐献
/// </summary>
public abstract class CGuildDonate
{
    /// <summary>
    /// 公会捐献类型
    /// </summary>
    public eDonateType m_DonateType;

    /// <summary>
    /// 公会捐献名
    /// </summary>
    public string m_DonateName;

    /// <summary>
    /// 军团经验奖励
    /// </summary>
    public uint m_uiLegionReward;

    /// <summary>
    /// 个人奖励
    /// </summary>
    public SCoin m_personReward;

    /// <summary>
    /// 冶炼经验
    /// </summary>
    public uint m_uiMetallurgyReward;

    /// <summary>
    /// 花费
    /// </summary>
    public SCoin m_consume;

    /// <summary>
    /// 捐献次数
    /// </summary>
    public byte m_btCount;

    /// <summary>
    /// 条件上限字典
    /// Key:条件编号
    /// Value:条件数值，为灰时表明条件不满足，反之令它可用
    /// </summary>
    public Dictionary<byte, ushort> m_LimitDic;

    /// <summary>
    /// 图标
    /// </summary>
    public string m_sIcon;

    /// <summary>
    /// 获得当前捐献次数
    /// </summary>
    /// <returns>当前捐献次数</returns>
    public abstract uint GetCurrentCount();

    /// <summary>
    /// 检查能否消耗此种捐献方式
    /// </summary>
    /// <returns>能否消耗</returns>
    public virtual bool IsContribute()
    {
        // A zero cost is always allowed and skips the balance check.
        if (m_consume.m_uiCoinNumber == 0)
        {
            return true;
        }

        // The balance check uses the balance of the coin type that m_consume holds.
        if(Single<CAccountData>.Instance.m_CoinArray[(int)m_consume.m_eCoinType] < m_consume.m_uiCoinNumber)
        {
            // The UI state is switched before the popup is shown, even when MessageWindow.Instance
            // is null.
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null)
            {
                MessageWindow.Instance.PopupMessage(Language.Get("20163"));
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// 检查是否还有捐献次数
    /// </summary>
    /// <returns>还有次数</returns>
    public virtual bool IsHasCount()
    {
        // A stored count above the table limit is logged as an error and treated as having no uses
        // left.
        if (GetCurrentCount() > m_btCount)
        {
            Debug.LogError("次数大于表格次数");
            return false;
        }
        return GetCurrentCount() < m_btCount;
    }

    /// <summary>
    /// 检查条件判定
    /// </summary>
    /// <returns>是否符合条件</returns>
    public bool IsLimit()
    {
        // Returns whatever DicX.IsLimit decides for m_LimitDic.
        return DicX.IsLimit(m_LimitDic);
    }

    /// <summary>
    /// 条件阐述
    /// </summary>
    /// <returns>条件阐述</returns>
    public string LimitToString()
    {
        return DicX.LimitToString(m_LimitDic);
    }
}
