/// <summary>
/// 拍卖条目：物品与数量；已开始的拍卖是带价格的 CAuctionInfo
/// </summary>
public class CAuctionBase
{
    /// <summary>
    /// 物品ID
    /// </summary>
    public ushort usItemID;
    /// <summary>
    /// 物品数量
    /// </summary>
    public ushort usItemCount;
    /// <summary>
    /// 拍卖是否已开始
    /// </summary>
    public bool bStart;
}
