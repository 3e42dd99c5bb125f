/// <summary>
/// 明日礼包的时装预览: 套装ID, 皮肤ID (适用的职业是 CTomorrowGift.FashionDic 的键).
/// </summary>
public struct STomorrowFashion
{
    public ushort usSuitId;
    public byte btSkinId;

    public STomorrowFashion(ushort suitId, byte skinId, byte heroType)
    {
        usSuitId = suitId;
        btSkinId = skinId;
    }
}
