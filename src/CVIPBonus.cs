/// <summary>
/// VIP每日礼包的一档: VIP 等级达到 ucNeedLevel 可领.
/// 消息中的顺序: 索引(u8), 所需VIP等级(u8), 然后是奖励 (见 CBonus).
/// </summary>
public class CVIPBonus : CBonus
{
    public byte ucIndex;
    public byte ucNeedLevel;

    public CVIPBonus(CMsg Msg)
    {
        Msg.Deserialize(ref ucIndex)
            .Deserialize(ref ucNeedLevel);
        DeserializeBonus(Msg);
    }
}
