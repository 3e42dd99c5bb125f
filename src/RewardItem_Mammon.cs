/*
 * Entry for eRAT_Mammon, opening Activity/mammonRoot. ShowRed lights the home-window button as
 * soon as GetMammonState reports any mammonBonusDic entry claimable or buyable, and clears it if
 * none is.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardItem_Mammon : RewardItemBase
{
    /// <summary>
    /// The sprite name and label key match the Bless entry's, so the two look identical in the
    /// list; only type and path differ.
    /// </summary>
    public RewardItem_Mammon()
    {
        type = eRewardActivityType.eRAT_Mammon;
        sptName = "huodong_ycs";
        lblName = Language.Get("BLESS");
        path = "Activity/mammonRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        uint IMax = 0;
        uint IValue = 0;

        foreach (KeyValuePair<byte, CMammon> item in Single<RewardActivityAll>.Instance.mammonBonusDic)
        {
            eGrowState state = Single<ActivityUtility>.Instance.GetMammonState(item.Value);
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
