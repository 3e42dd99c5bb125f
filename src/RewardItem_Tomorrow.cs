/// <summary>
/// 明日之礼
/// </summary>
public class RewardItem_Tomorrow : RewardItemBase
{
    /// <summary>
    /// Keeps the base ShowRed, which has no case for this type, so the dot is always cleared and
    /// false returned.
    /// </summary>
    public RewardItem_Tomorrow()
    {
        type = eRewardActivityType.eRAT_TomorrowGift;
        sptName = "huodong_mrhl";
        lblName = Language.Get("TOMORROW_GIFT");
        path = "UI_TomorrowGiftWindow";
    }
}
