/// <summary>
/// 限时抢购的一项: 打折出售的物品, 每人限购 usLimitCount 次.
/// 消息中的顺序: 索引(u16), 物品ID(u16), 数量(u16), 原价(u16), 现价(u32), 折扣(float), 限购次数(u16),
/// 开始时间(u32), 持续天数(u8).
/// </summary>
public class CLimitPurchaseBonus
{
    public ushort usIndex;
    public ushort usItemID;
    public ushort usItemCount;
    public ushort usOriginalCost;
    public uint uiCurrentCost;
    public float fDiscount;
    public ushort usLimitCount;
    public uint uiStartTime;
    public byte btLastDay;

    public CLimitPurchaseBonus(CMsg Msg)
    {
        Msg.Deserialize(ref usIndex)
            .Deserialize(ref usItemID)
            .Deserialize(ref usItemCount)
            .Deserialize(ref usOriginalCost)
            .Deserialize(ref uiCurrentCost)
            .Deserialize(ref fDiscount)
            .Deserialize(ref usLimitCount)
            .Deserialize(ref uiStartTime)
            .Deserialize(ref btLastDay);
    }
}
