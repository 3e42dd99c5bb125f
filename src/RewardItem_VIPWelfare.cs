/*
 * Entry for eBET_VipWelfare, opening Activity/VipWelfareRoot. ShowRed finds the first
 * VipWelfareDic record that GetVipWelfareState reports claimable. It then shows and returns
 * ActivityUtility's m_bShowVipWealfareRed flag rather than plain true.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// VIP福利
/// </summary>
public class RewardItem_VIPWelfare : RewardItemBase
{
    public RewardItem_VIPWelfare()
    {
        type = eRewardActivityType.eBET_VipWelfare;
        sptName = "huodong_vipfl";
        lblName = Language.Get("VIP_WELFARE");
        path = "Activity/VipWelfareRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        foreach (KeyValuePair<byte, CVIPWelfare> item in Single<RewardActivityAll>.Instance.VipWelfareDic)
        {
            uint current = 0;
            uint max = 0;
            // Because the list item clears that flag on click, a claimable welfare stops showing a
            // dot once the entry is opened. With nothing claimable, the dot is forced off.
            if (Single<ActivityUtility>.Instance.GetVipWelfareState(item.Value, ref current, ref max) == eTaskState.CanGet)
            {

                if (HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(Single<ActivityUtility>.Instance.m_bShowVipWealfareRed, btn);
                }
                return Single<ActivityUtility>.Instance.m_bShowVipWealfareRed;
            }
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);
        }
        return false;  
    }
}
