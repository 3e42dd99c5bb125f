using System.Collections.Generic;

/// <summary>
/// 一个商店 (ShopItem.xml 一行): 由 GameConfig.LoadShopItemInfo 读入, 下有若干货架 (package), 货架下有若干位置.
/// </summary>
public class CShopItemInfo
{
    /// <summary>
    /// 货架
    /// </summary>
    public class package
    {
        /// <summary>
        /// 货架上的一个位置
        /// </summary>
        public class packageItem
        {
            public byte btIndex;
            public byte btVipDemand;
        }

        public byte btPackageID;
        /// <summary>
        /// 位置=物品
        /// </summary>
        public Dictionary<ushort, packageItem> packageItemDic;
    }

    public byte btShopId;
    /// <summary>
    /// 单次购买折扣
    /// </summary>
    public float SingleSale;
    /// <summary>
    /// 十次购买折扣
    /// </summary>
    public float TenSale;
    public byte btVipDemand;
    /// <summary>
    /// 货架ID=货架
    /// </summary>
    public Dictionary<ushort, package> packageDic;
}
