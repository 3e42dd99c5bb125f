/// <summary>
/// 分享活动的一项 (第一项是分享, 其余是邀请).
/// 消息中的顺序: 索引(u8), 然后是奖励 (见 CBonus).
/// </summary>
public class CShareInfo : CBonus
{
    public byte btIndex;

    public CShareInfo(CMsg Msg)
    {
        Msg.Deserialize(ref btIndex);
        DeserializeBonus(Msg);
    }
}
