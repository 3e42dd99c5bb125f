/// <summary>
/// Entry for eBET_HeartBonus; the inherited ShowRed checks it against EnergyDic.
/// </summary>
public class RewardItem_Heart : RewardItemBase
{
    public RewardItem_Heart()
    {
        type = eRewardActivityType.eBET_HeartBonus;
        sptName = "huodong_tl";
        lblName = Language.Get("GET_ENERGY");
        path = "Activity/EnergyRoot";
    }

}
