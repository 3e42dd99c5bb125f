/// <summary>
/// 装备 ulKey 贯通(突破), 构造即发送.
/// </summary>
public class CMsg_EquipThrough : SMsgC2SBase
{
    public ulong ulKey;

    /// <summary>
    /// Each new instance sends one request immediately; ulKey is assigned before SerializeSend.
    /// </summary>
    public CMsg_EquipThrough(ulong key) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_THROUGH)
    {
        ulKey = key;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The payload is only the equipment key.
        Msg.SerializeX(ulKey);
    }
}
