/// <summary>
/// Entry for eBET_BattleValueBonus; the base ShowRed checks it against FightabilityDic.
/// </summary>
public class RewardItem_Fightability : RewardItemBase
{
    public RewardItem_Fightability()
    {
        type = eRewardActivityType.eBET_BattleValueBonus;
        sptName = "huodong_bqjl";
        lblName = Language.Get("REWARD_OF_STRENGTHEN");
        path = "Activity/Fightability";
    }

}
