/*
 * Entry for eRAT_Physical, opening Activity/physicalRoot. ShowRed polls GetEnergyState for each
 * slot index from 0 up to, but not including, MAX_ACTIVITY_DROP_COUNT. Unlike the other entries,
 * it drives two buttons: the activity button and the home window's NutritionBtn.
 */
using UnityEngine;

/// <summary>
/// 体力奖励
/// </summary>
public class RewardItem_Energy : RewardItemBase
{
    public RewardItem_Energy()
    {
        type = eRewardActivityType.eRAT_Physical;
        sptName = "huodong_yyjc";
        lblName = Language.Get("ADD_PHYSICAL");
        path = "Activity/physicalRoot";
    }

    public override bool ShowRed()
    {
        GameObject btn = Single<ActivityUtility>.Instance.GetBtn(type);
        for (byte ID = 0; ID < (byte)sActivityNum.MAX_ACTIVITY_DROP_COUNT; ID++)
        {
            if (Single<ActivityUtility>.Instance.GetEnergyState(ID) == eTaskState.CanGet)
            {

                if (HomeWindow.Instance != null && btn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(true, btn);
                }
                // A claimable slot lights NutritionBtn's dot too, but this path never calls
                // SetActive, so its visibility stays as it was.
                if (HomeWindow.Instance != null && HomeWindow.Instance.NutritionBtn != null)
                {
                    HomeWindow.Instance.ShowRedPoint(true, HomeWindow.Instance.NutritionBtn);
                }
                return true;
            }
        }
        if (HomeWindow.Instance != null && btn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, btn);

        }
        // With no claimable slot, NutritionBtn is also hidden with SetActive(false), and nothing
        // in this method shows it again.
        if (HomeWindow.Instance != null && HomeWindow.Instance.NutritionBtn != null)
        {
            HomeWindow.Instance.ShowRedPoint(false, HomeWindow.Instance.NutritionBtn);
            HomeWindow.Instance.NutritionBtn.SetActive(false);
        }
        return false;
    }
}
