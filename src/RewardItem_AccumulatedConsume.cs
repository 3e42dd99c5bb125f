/// <summary>
/// 累计消费 
/// </summary>
using UnityEngine;
public class RewardItem_AccumulatedConsume : RewardItemBase
{
    /// <summary>
    /// Shares its panel path with the recharge entries and the daily-consume entry; only type,
    /// sprite and label tell them apart.
    /// </summary>
    public RewardItem_AccumulatedConsume()
    {
        type = eRewardActivityType.eRAT_LimitUse;
        sptName = "huodong_ljxf";
        lblName = Language.Get("ACCUMULATED_CONSUME");
        path = "Activity/limitTopupRoot";
    }
    /// <summary>
    /// ShowRechargeRed makes the decision; this method only mirrors it onto the home button.
    /// </summary>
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
