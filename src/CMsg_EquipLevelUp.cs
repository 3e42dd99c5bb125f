/// <summary>
/// 装备 ulKey 强化一级, 构造即发送.
/// </summary>
public class CMsg_EquipLevelUp : SMsgC2SBase
{
    public ulong ulKey;

    public CMsg_EquipLevelUp(ulong key) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_LEVELUP)
    {
        ulKey = key;
        // Every construction sends one level-up request, and ulKey is set first because Serialize
        // writes it.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.SerializeX(ulKey);
    }
}
