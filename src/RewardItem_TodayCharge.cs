/*
 * Entry for eBET_TodayRecharge, opening Activity/TodayRechargeRoot. ShowRed asks
 * GetTodayRechargeState for one overall state instead of scanning a dictionary.
 */
using UnityEngine;

public class RewardItem_TodayCharge : RewardItemBase
{
    public RewardItem_TodayCharge()
    {
        type = eRewardActivityType.eBET_TodayRecharge;
        sptName = "huodong_jrsc";
        lblName = Language.Get("TODAY_RECHARGE");
        path = "Activity/TodayRechargeRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);

        eTaskState current = Single<ActivityUtility>.Instance.GetTodayRechargeState();
        // Only CanGet lights the home-window button; every other state clears it and returns
        // false.
        if (current == eTaskState.CanGet)
        {
            if (HomeWindow.Instance != null && btn != null)
            {
                HomeWindow.Instance.ShowRedPoint(true, btn);
            }
            return true;
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);
        }
        return false;
    }
}
