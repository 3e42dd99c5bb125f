/*
 * Red-dot check for the eRAT_TimedSign entry. It lights the home-window button when
 * GetAccumulatedLoginState finds any claimable record in RewardActivityAll's accumulateSignDic,
 * and clears it otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时签到
/// </summary>
public class RewardItem_AccumulatedLogin : RewardItemBase
{
    public RewardItem_AccumulatedLogin()
    {
        type = eRewardActivityType.eRAT_TimedSign;
        sptName = "huodong_ljdl";
        lblName = Language.Get("ACCUMULATED_LOGIN");
        path = "UI_SevenDayGift";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        foreach (KeyValuePair<byte, CAccumulateSign> item in Single<RewardActivityAll>.Instance.accumulateSignDic)
        {
            uint current = 0;
            uint max = 0;
            // The first record reported CanGet ends the scan with true; an empty dictionary falls
            // through to clearing the dot.
            if (Single<ActivityUtility>.Instance.GetAccumulatedLoginState(item.Value, ref current, ref max) == eTaskState.CanGet)
            {

                if (HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(true,btn);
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
