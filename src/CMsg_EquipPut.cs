/// <summary>
/// 把装备 ulKey 穿到 ucEquipType 部位, 构造即发送.
/// </summary>
public class CMsg_EquipPut : SMsgC2SBase
{
    public byte ucEquipType;
    public ulong ulKey;

    /// <summary>
    /// Each construction sends exactly one put-on request; both fields are set before
    /// SerializeSend, so the request carries them.
    /// </summary>
    public CMsg_EquipPut(byte equipType, ulong key) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_PUT_ON)
    {
        ucEquipType = equipType;
        ulKey = key;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // Wire order is the slot byte first, then the key.
        Msg.Serialize(ucEquipType).SerializeX(ulKey);
    }
}
