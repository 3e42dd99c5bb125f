/// <summary>
/// 签到活动 (七日签到, 定时签到) 的一天: 签到满 btOpenDay 天可领.
/// 消息中的顺序: 索引(u8), 所需天数(u8), 开始时间(u32), 然后是奖励 (见 CBonus).
/// </summary>
public class CAccumulateSign : CBonus
{
    public byte btIndex;
    public byte btOpenDay;
    public uint uiStartTime;

    public CAccumulateSign(CMsg Msg)
    {
        Msg.Deserialize(ref btIndex)
            .Deserialize(ref btOpenDay)
            .Deserialize(ref uiStartTime);
        DeserializeBonus(Msg);
    }
}
