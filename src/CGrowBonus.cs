/// <summary>
/// 成长基金的一档: 达到等级后可领钻石.
/// 消息中的顺序: 档位ID(u8), 等级(u8), 钻石(u32), 购买基金的事件标记(u8), 购买基金的充值档位(u8).
/// </summary>
public class CGrowBonus
{
    public byte btBonusID;
    public byte btLevel;
    public uint uiDiamond;
    /// <summary>
    /// 购买了基金才完成的事件 (EventFlag)
    /// </summary>
    public byte btEventFlag;
    /// <summary>
    /// 购买基金的充值档位 (SPay)
    /// </summary>
    public byte btCommPayLevel;

    public CGrowBonus(CMsg Msg)
    {
        Msg.Deserialize(ref btBonusID)
            .Deserialize(ref btLevel)
            .Deserialize(ref uiDiamond)
            .Deserialize(ref btEventFlag)
            .Deserialize(ref btCommPayLevel);
    }
}
