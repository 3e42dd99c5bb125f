/// <summary>
/// 聚宝盆 (七日聚宝盆) 的一天: 花 uiActivatePrice 钻石激活 ucType 档, 激活后第 ucOpenDay 天可领.
/// 消息中的顺序: 索引(u8), 档位(u8), 第几天(u8), 可激活天数(u8), 可领取天数(u8), 激活价格(u32),
/// 开启时间(u32), 然后是奖励 (见 CBonus).
/// </summary>
public class CCornucopiaBonus : CBonus
{
    public byte ucIndex;
    public byte ucType;
    public byte ucOpenDay;
    /// <summary>
    /// 从开启起可激活的天数
    /// </summary>
    public byte ucActivateTime;
    /// <summary>
    /// 激活后可领取的天数
    /// </summary>
    public byte ucBonusTime;
    public uint uiActivatePrice;
    public uint OpenTime;

    public CCornucopiaBonus(CMsg Msg)
    {
        Msg.Deserialize(ref ucIndex)
            .Deserialize(ref ucType)
            .Deserialize(ref ucOpenDay)
            .Deserialize(ref ucActivateTime)
            .Deserialize(ref ucBonusTime)
            .Deserialize(ref uiActivatePrice)
            .Deserialize(ref OpenTime);
        DeserializeBonus(Msg);
    }
}
