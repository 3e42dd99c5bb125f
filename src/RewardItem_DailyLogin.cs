/*
 * Entry for eRAT_SevenDaySign, opening UI_SevenDayGift like the timed-sign entry. ShowRed lights
 * the home-window button if GetSevenDayState finds any claimable record in SevenDaySignDic.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 每日登陆
/// </summary>
public class RewardItem_DailyLogin : RewardItemBase
{
    public RewardItem_DailyLogin()
    {
        type = eRewardActivityType.eRAT_SevenDaySign;
        sptName = "huodong_mrdl";
        lblName = Language.Get("DAILY_LOGIN");
        path = "UI_SevenDayGift";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        foreach (KeyValuePair<byte, CAccumulateSign> item in Single<RewardActivityAll>.Instance.SevenDaySignDic)
        {
            uint current = 0;
            uint max = 0;
            // Both this dictionary and accumulateSignDic hold CAccumulateSign records, but this
            // entry reads SevenDaySignDic with GetSevenDayState; the first CanGet ends the scan
            // with true.
            if (Single<ActivityUtility>.Instance.GetSevenDayState(item.Value, ref current, ref max) == eTaskState.CanGet)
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
