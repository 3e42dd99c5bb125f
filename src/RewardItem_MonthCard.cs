/*
 * Entry for eBET_MonthCardLottery; the inherited ShowRed checks it against MonthCardDic.
 */
using UnityEngine;

public class RewardItem_MonthCard : RewardItemBase
{
    public RewardItem_MonthCard()
    {
        type = eRewardActivityType.eBET_MonthCardLottery;
        sptName = "huodong_ykhl";
        lblName = Language.Get("MONTH_CARD");
        path = "Activity/MonthCardRoot";
    }
}
