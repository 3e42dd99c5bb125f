/*
 * Entry for eBET_GrowthFund, opening Activity/growRoot. ShowRed lights the home-window button if
 * GetGrowState finds any claimable bonus in RewardActivityAll.GrowDic, and clears it otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 成长基金
/// </summary>
public class RewardItem_Grow : RewardItemBase
{
    public RewardItem_Grow()
    {
        type = eRewardActivityType.eBET_GrowthFund;
        sptName = "huodong_czjh";
        lblName = Language.Get("PLAN_OF_GROW");
        path = "Activity/growRoot";
        
    }
    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        uint IMax = 0;
        uint IValue = 0;

        foreach (KeyValuePair<byte, CGrowBonus> item in Single<RewardActivityAll>.Instance.GrowDic)
        {
            // IMax and IValue are passed by ref and shared across iterations, so each call starts
            // from what the previous entry left. Only canGet counts here, not CanBuy.
            if (Single<ActivityUtility>.Instance.GetGrowState(item.Value, ref IMax, ref IValue) == eGrowState.canGet)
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
