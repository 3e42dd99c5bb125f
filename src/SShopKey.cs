/// <summary>
/// 商店物品的键: 商店ID, 货架(包)ID, 货架内位置.
/// </summary>
public struct SShopKey
{
    public byte btShopID;
    public byte btPackageID;
    public byte btIndex;

    public SShopKey(byte shopID, byte packageID, byte index)
    {
        btShopID = shopID;
        btPackageID = packageID;
        btIndex = index;
    }
}
