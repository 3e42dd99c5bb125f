/*
 * Entry for eBET_SeriesRecharge, opening Activity/SeriesRechargeRoot. ShowRed scans
 * SeriesRechargeDic, which holds the same CLimitAchievement records as the base class's
 * dictionaries. It judges them with GetSeriesRechargeState instead of MGUtility.GetBonusState.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 连续充值
/// </summary>
public class RewardItem_SeriesRecharge : RewardItemBase
{
    public RewardItem_SeriesRecharge()
    {
        type = eRewardActivityType.eBET_SeriesRecharge;
        sptName = "huodong_mrcz";
        lblName = Language.Get("SERIES_RECHARGE");
        path = "Activity/SeriesRechargeRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);

        foreach (KeyValuePair<ushort, CLimitAchievement> item in Single<RewardActivityAll>.Instance.SeriesRechargeDic)
        {
            uint current = 0;
            uint max = 0;
            // current and max restart at zero for each record. The first CanGet lights the button
            // and returns true; an empty dictionary clears it.
            if (Single<ActivityUtility>.Instance.GetSeriesRechargeState(item.Value, ref current, ref max) == eTaskState.CanGet)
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
