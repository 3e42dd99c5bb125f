/// <summary>
/// 充值/消耗进度活动的一档 (每日, 限时): 累计达到 ucNeedLevel 后可领奖励.
/// 消息中的顺序: [索引(u8), 构造时没有给出索引才有], 所需累计数(u32), 开始时间(u32), 持续天数(u8),
/// 然后是奖励 (见 CBonus).
/// </summary>
public class CTopupBonus : CBonus
{
    public byte ucIndex;
    /// <summary>
    /// 所需累计的充值或消耗数
    /// </summary>
    public uint ucNeedLevel;
    public uint startTime;
    public byte lastDay;

    /// <summary>
    /// index 为 0 时索引从消息读; bAdd 为 true 时把奖励加到账号上.
    /// </summary>
    public CTopupBonus(CMsg Msg, byte index, bool bAdd)
    {
        ucIndex = index;
        if (ucIndex == 0)
        {
            Msg.Deserialize(ref ucIndex);
        }
        Msg.Deserialize(ref ucNeedLevel)
            .Deserialize(ref startTime)
            .Deserialize(ref lastDay);
        DeserializeBonus(Msg);
        if (bAdd)
        {
            AddToAccount();
        }
    }
}
