/*
 * Entry for eBET_RMBGift, opening Activity/rmbRoot. ShowRed lights the home-window button if
 * GetRMBState reports any bonus in RMBDic claimable, and clears it otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开服礼包
/// </summary>
public class RewardItem_RMB : RewardItemBase
{
    public RewardItem_RMB()
    {
        type = eRewardActivityType.eBET_RMBGift;
        sptName = "huodong_kflb";
        lblName = Language.Get("OPEN_SERVICE_GIFT");
        path = "Activity/rmbRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        uint IMax = 0;
        uint IValue = 0;

        foreach (KeyValuePair<byte, CRMBBonus> item in Single<RewardActivityAll>.Instance.RMBDic)
        {
            // Only canGet counts here; unlike the Bless and Mammon entries, a CanBuy state leaves
            // the dot off.
            if (Single<ActivityUtility>.Instance.GetRMBState(item.Value) == eGrowState.canGet)
            {
                if (HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(true, btn);
                }
                return true;
            }
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);
        }
        return false;
    }
}
