/// <summary>
/// VIP福利的一项: VIP 等级达到后花钻石购买的礼包, 每 btWeek 周一期.
/// 消息中的顺序: VIP等级(u8), 礼包索引(u16), 名称(utf8), 花费钻石(u32), 前往界面(u16), 开始时间(u32),
/// 周数(u8), 然后是奖励 (见 CBonus).
/// </summary>
public class CVIPWelfare : CBonus
{
    public byte btVipIndex;
    public ushort usIndex;
    public string strName;
    public uint uiCostGem;
    public ushort usOpenUI;
    public uint uiStartTime;
    public byte btWeek;

    public CVIPWelfare(CMsg Msg)
    {
        Msg.Deserialize(ref btVipIndex)
            .Deserialize(ref usIndex)
            .Deserialize(ref strName)
            .Deserialize(ref uiCostGem)
            .Deserialize(ref usOpenUI)
            .Deserialize(ref uiStartTime)
            .Deserialize(ref btWeek);
        DeserializeBonus(Msg);
    }
}
