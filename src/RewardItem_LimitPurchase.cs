/*
 * Entry for eRAT_LimitPurchase. At the first bonus the player can still buy, ShowRed displays and
 * returns ActivityUtility's m_bShowLimitPurchaseRed flag, which the list item clears on click.
 * Only when every bonus is used up, or there are none, is the dot forced off.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 限时购买
/// </summary>
public class RewardItem_LimitPurchase : RewardItemBase
{
    public RewardItem_LimitPurchase()
    {
        type = eRewardActivityType.eRAT_LimitPurchase;
        sptName = "huodong_xsqg";
        lblName = Language.Get("TIMED_PURCHASE");
        path = "Activity/LimitPurchaseRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        foreach (KeyValuePair<ushort, CLimitPurchaseBonus> item in Single<RewardActivityAll>.Instance.limitPurchaseBonusDic)
        {
            // Purchase counts are kept in CAccountData.m_OperateEventDic under this event type,
            // keyed by each bonus's usIndex.
            if (Single<CAccountData>.Instance.m_OperateEventDic.ContainsKey((ushort)eRewardActivityType.eRAT_LimitPurchase) &&
                Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase].ContainsKey(item.Value.usIndex))
            {
                // Remaining is usLimitCount minus the count bought. For example, limit 3 with 3
                // bought leaves 0 and the loop moves on, while 1 bought leaves 2 and ends it.
                if (item.Value.usLimitCount - Single<CAccountData>.Instance.m_OperateEventDic[(ushort)eRewardActivityType.eRAT_LimitPurchase][item.Value.usIndex] > 0)
                {
                    if (HomeWindow.Instance != null && btn != null)
                    {
                        HomeWindow.Instance.ShowRedPoint(Single<ActivityUtility>.Instance.m_bShowLimitPurchaseRed, btn);
                    }
                    return Single<ActivityUtility>.Instance.m_bShowLimitPurchaseRed;
                }
            }
            else
            {
                // A bonus with no purchase record is treated as available.
                if ( HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(Single<ActivityUtility>.Instance.m_bShowLimitPurchaseRed, btn);
                }
                return Single<ActivityUtility>.Instance.m_bShowLimitPurchaseRed;
            }
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);
        }
        return false;
    }
}
