/// <summary>
/// 末日决战/世界BOSS 结束, 上报变身次数、总伤害和连击数; extra 为星级.
/// </summary>
public class SMsgC2SFinishArmageddon : SMsgC2SBase
{
    public byte ucTransCount;
    public uint uiDamageNum;
    public ushort usHits;

    public SMsgC2SFinishArmageddon() : base(eServerPrivate.MSG_CBM_REQ_BIGBOSS_RESULT)
    {
    }

    protected override void Serialize(CMsg Msg)
    {
        // Writes the transform count, damage and hits in that order. The constructor does not
        // send, so the fields must be set first.
        Msg.Serialize(ucTransCount).Serialize(uiDamageNum).Serialize(usHits);
    }
}
