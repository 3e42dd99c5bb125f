/// <summary>
/// 每日送 (按等级) 的一档: 等级达到 ucNeedLevel 可领.
/// 消息中的顺序: 索引(u8), 所需等级(u8), 然后是奖励 (见 CBonus).
/// </summary>
public class CLevelBonus : CBonus
{
    public byte ucIndex;
    public byte ucNeedLevel;

    public CLevelBonus(CMsg Msg)
    {
        Msg.Deserialize(ref ucIndex)
            .Deserialize(ref ucNeedLevel);
        DeserializeBonus(Msg);
    }
}
