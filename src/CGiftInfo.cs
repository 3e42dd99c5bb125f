/// <summary>
/// 关卡召唤礼包 (GiftInfo.xml 一行): 由 GameConfig.LoadConfigGiftInfo 读入, usCount 是触发所需次数.
/// </summary>
public class CGiftInfo
{
    public ushort usGiftID;
    public ushort usCount;
}
