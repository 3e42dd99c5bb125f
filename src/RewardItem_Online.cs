/// <summary>
/// Entry for eRAT_OnlineGift, opening UI_OnlineGift. Its red-dot result is whatever
/// HomeWindow.SetOnlineGiftTime returns, and false when no home window exists.
/// </summary>
public class RewardItem_Online : RewardItemBase
{
    
    public RewardItem_Online()
    {
        type = eRewardActivityType.eRAT_OnlineGift;
        sptName = "huodong_zxlb";
        lblName = Language.Get("ONLINE_GIFT");
        path = "UI_OnlineGift";
    }

    public override bool ShowRed()
    {
        if (HomeWindow.Instance == null)
        {
            return false;
        }
        return HomeWindow.Instance.SetOnlineGiftTime();
    }
}
