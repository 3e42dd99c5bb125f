/// <summary>
/// 等级礼包
/// </summary>
public class RewardItem_Level : RewardItemBase
{
    /// <summary>
    /// Keeps the base ShowRed, which checks this type against RewardActivityAll.LevelDic.
    /// </summary>
    public RewardItem_Level()
    {
        type = eRewardActivityType.eBET_CRLevelGift;
        sptName = "huodong_djlb";
        lblName = Language.Get("LEVEL_GIFT");
        path = "Activity/levelRoot";
    }
}
