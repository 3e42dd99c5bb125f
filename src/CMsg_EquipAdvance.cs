/// <summary>
/// 装备 ulKey 进阶, 构造即发送.
/// </summary>
public class CMsg_EquipAdvance : SMsgC2SBase
{
    public ulong ulKey;

    public CMsg_EquipAdvance(ulong key) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_PROMOTE)
    {
        ulKey = key;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // Only the equipment key is written, through SerializeX, as in the other equipment
        // requests.
        Msg.SerializeX(ulKey);
    }
}
