/*
 * Entry for eRAT_EveryTopup whose red dot is delegated to ActivityUtility.ShowRechargeRed. The
 * result goes onto the home button when both exist and is returned either way, so callers get it
 * even without a home window.
 */
using UnityEngine;

/// <summary>
/// 每日充值
/// </summary>
public class RewardItem_DailyRecharge : RewardItemBase
{
    public RewardItem_DailyRecharge()
    {
        type = eRewardActivityType.eRAT_EveryTopup;
        sptName = "huodong_mrlc";
        lblName = Language.Get("DAILY_RECHARGE");
        path = "Activity/limitTopupRoot";
    }
    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        bool show=Single<ActivityUtility>.Instance.ShowRechargeRed(type);

        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(show, btn);
        }
        return show;
    }
}
