/*
 * Entry for eBET_TimedRate, opening Activity/TimedRateRoot. Its red dot needs GetTimedRateState to
 * be true and then follows ActivityUtility's m_bShowTimedRateRed flag, which the list item clears
 * on click.
 */
using UnityEngine;
/// <summary>
/// 限时活动
/// </summary>
public class RewardItem_TimedRate : RewardItemBase
{
    public RewardItem_TimedRate()
    {
        type = eRewardActivityType.eBET_TimedRate;
        sptName = "huodong_xshd";
        lblName = Language.Get("TIMED_RATE");
        path = "Activity/TimedRateRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        // While the state is false, the dot is forced off whatever the flag holds.
        if (Single<ActivityUtility>.Instance.GetTimedRateState())
        {
            if (HomeWindow.Instance != null && btn != null)
            {
                HomeWindow.Instance.ShowRedPoint(Single<ActivityUtility>.Instance.m_bShowTimedRateRed, btn);
            }
            return Single<ActivityUtility>.Instance.m_bShowTimedRateRed;
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);
        }
 
        return false;
    }
}
