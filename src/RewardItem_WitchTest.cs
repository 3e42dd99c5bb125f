/// <summary>
/// Entry for eBET_WitchTest; it reuses the Activity/Fightability path and the base ShowRed over
/// WitchTestDic.
/// </summary>
public class RewardItem_WitchTest : RewardItemBase
{
    public RewardItem_WitchTest()
    {
        type = eRewardActivityType.eBET_WitchTest;
        sptName = "huodong_mnky";
        lblName = Language.Get("WITCH_TEST");
        path = "Activity/Fightability";
    }
}
