/// <summary>
/// 祈福的一档: 花 uiCostGem 钻石买入, 冷却后返还 fParam1~fParam2 倍.
/// 消息中的顺序: 索引(u8), 花费钻石(u32), 最小倍率(float), 最大倍率(float), 开启时间(u32),
/// 可购买天数(u8), 可领取天数(u8).
/// </summary>
public class CBless
{
    public byte ucIndex;
    public uint uiCostGem;
    public float fParam1;
    public float fParam2;
    /// <summary>
    /// 开启时间 (服务器秒数)
    /// </summary>
    public uint uiOpenTime;
    /// <summary>
    /// 从开启当天0点起可购买的天数
    /// </summary>
    public byte ucKeepDays;
    /// <summary>
    /// 从开启当天0点起可领取的天数
    /// </summary>
    public byte btBonusKeepDays;

    public CBless(CMsg Msg)
    {
        Msg.Deserialize(ref ucIndex)
            .Deserialize(ref uiCostGem)
            .Deserialize(ref fParam1)
            .Deserialize(ref fParam2)
            .Deserialize(ref uiOpenTime)
            .Deserialize(ref ucKeepDays)
            .Deserialize(ref btBonusKeepDays);
    }
}
