/// <summary>
/// Entry for eBET_BattleArdor; it keeps the base ShowRed, which reads FightPassionDic.
/// </summary>
public class RewardItem_FightPassion : RewardItemBase
{
    public RewardItem_FightPassion()
    {
        type = eRewardActivityType.eBET_BattleArdor;
        sptName = "huodong_zdrq";
        lblName = Language.Get("FIGHT_PASSION");
        path = "Activity/FightPassion";
    }
}
