/*
 * Entry for eRAT_LimitTopup; its red dot comes straight from ActivityUtility.ShowRechargeRed for
 * this type. The home button is only updated when both window and button exist, but the result is
 * returned either way.
 */
using UnityEngine;
/// <summary>
/// 累计充值
/// </summary>
public class RewardItem_AccumulatedRecharge : RewardItemBase
{
    public RewardItem_AccumulatedRecharge()
    {
        type = eRewardActivityType.eRAT_LimitTopup;
        sptName = "huodong_xslx";
        lblName = Language.Get("ACCUMULATED_RECHARGE");
        path = "Activity/limitTopupRoot";
    }
    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        bool show = Single<ActivityUtility>.Instance.ShowRechargeRed(type);
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(show, btn);
        }
        return show;
    }
}
