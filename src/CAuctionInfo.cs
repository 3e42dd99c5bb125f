/// <summary>
/// 已开始的公会拍卖: 在拍卖物品上加了当前出价.
/// </summary>
public class CAuctionInfo : CAuctionBase
{
    public uint uiPrice;
}
