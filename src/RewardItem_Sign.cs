/*
 * Entry for eBET_Sign, opening UI_SignInWindow; its red dot is on whenever today's sign-in bit is
 * off.
 */
using UnityEngine;
/// <summary>
/// 签到
/// </summary>
public class RewardItem_Sign : RewardItemBase
{
    public RewardItem_Sign()
    {
        type = eRewardActivityType.eBET_Sign;
        sptName = "huodong_qd";
        lblName = Language.Get("SIGN");
        path = "UI_SignInWindow";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        // The day of the month of LoginDateTime (1 to 31) picks the uiSignInfo bit to test; for
        // example, a login on the 5th passes 5, and a set bit clears the dot and returns false.
        if (GameGlobal.BitIsOn(Single<CAccountData>.Instance.uiSignInfo, (ushort)Single<CAccountData>.Instance.LoginDateTime.Day))
        {
            if (HomeWindow.Instance != null && btn != null)
            {
                HomeWindow.Instance.ShowRedPoint(false,btn);
            }
            return false;
        }
        else
        {
            if (HomeWindow.Instance != null && btn != null)
            {
                HomeWindow.Instance.ShowRedPoint(true,btn);
            }
            return true;
        }
    }
}
