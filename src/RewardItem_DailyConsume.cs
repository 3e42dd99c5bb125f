/*
 * Entry for eRAT_EveryUse, opening the same limitTopupRoot panel as the recharge and consume
 * entries. Its dot is whatever ShowRechargeRed reports for this type, mirrored onto the home
 * button when both exist.
 */
using UnityEngine;
/// <summary>
/// 每日消费
/// </summary>
public class RewardItem_DailyConsume : RewardItemBase
{
    public RewardItem_DailyConsume()
    {
        type = eRewardActivityType.eRAT_EveryUse;
        sptName = "huodong_mrlx";
        lblName = Language.Get("EVERYDAY_CONSUME");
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
