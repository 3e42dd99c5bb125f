/// <summary>
/// 定时送活动的一个时段: 从 uiOpenTime 起 uiKeepTime 秒内开放.
/// 消息中的顺序: 类型(u8), 说明(utf8), 开启时间(u32), 持续秒数(u32).
/// </summary>
public class CTimedRate
{
    public byte btType;
    public string strTypeName;
    public uint uiOpenTime;
    public uint uiKeepTime;

    public CTimedRate(CMsg Msg)
    {
        Msg.Deserialize(ref btType)
            .Deserialize(ref strTypeName)
            .Deserialize(ref uiOpenTime)
            .Deserialize(ref uiKeepTime);
    }
}
