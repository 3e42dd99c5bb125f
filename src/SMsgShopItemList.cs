/// <summary>
/// 商店的货物列表所属的商店和货架.
/// </summary>
public class SMsgShopItemList
{
    public ushort usShopID;
    public ushort usPackageID;
}
