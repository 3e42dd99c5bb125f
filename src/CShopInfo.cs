/// <summary>
/// 账号在一个商店的状态: 是否刷新过, 当前货架. 由 CAccountData.Deserialize 读入.
/// </summary>
public class CShopInfo
{
    public bool bIsRefreshed;
    public ushort usCurPackageID;
}
