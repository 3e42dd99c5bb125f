/// <summary>
/// 今日充值榜的奖励.
/// 消息中的顺序: 前往界面(u16), 然后是奖励 (见 CBonus).
/// </summary>
public class CTodayRecharge : CBonus
{
    public ushort usOpenUI;

    public CTodayRecharge(CMsg Msg)
    {
        Msg.Deserialize(ref usOpenUI);
        DeserializeBonus(Msg);
    }
}
