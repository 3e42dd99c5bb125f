/*
 * Entry for eBET_Bless, opening Activity/BlessRoot. ShowRed scans RewardActivityAll.BlessDic and
 * lights the home-window button as soon as GetBlessState reports an entry claimable or buyable,
 * clearing it when none is.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardItem_Bless : RewardItemBase
{
    public RewardItem_Bless()
    {
        type = eRewardActivityType.eBET_Bless;
        sptName = "huodong_ycs";
        lblName = Language.Get("BLESS");
        path = "Activity/BlessRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        uint IMax = 0;
        uint IValue = 0;

        foreach (KeyValuePair<byte, CBless> item in Single<RewardActivityAll>.Instance.BlessDic)
        {
            eGrowState state = Single<ActivityUtility>.Instance.GetBlessState(item.Value);
            // Both canGet and CanBuy count, so an item waiting to be bought lights the dot just
            // like a reward ready to collect.
            if (state == eGrowState.canGet || state == eGrowState.CanBuy)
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
