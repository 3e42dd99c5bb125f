using System.Collections.Generic;

/// <summary>
/// VIP商店物品 (VipShopItem 表一行, 列见 eCfgVipShopItem): 由 GameConfig.LoadVipShopInfo 读入.
/// 第 n 次购买的价格是 PriceDic[n], 超过 btPriceMax 次按 PriceDic[btPriceMax].
/// </summary>
public class CVipShopItemInfo
{
    public ushort usItemId;
    public ushort usItemCount;
    /// <summary>
    /// 购买次数=价格
    /// </summary>
    public Dictionary<byte, uint> PriceDic = new Dictionary<byte, uint>();
    public byte btPriceMax;
    public ushort usMaxBuyNum;
}
