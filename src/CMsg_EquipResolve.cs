/// <summary>
/// 分解装备 ulKey, 构造即发送.
/// </summary>
public class CMsg_EquipResolve : SMsgC2SBase
{
    public ulong ulKey;

    /// <summary>
    /// Constructing sends one break request at once, with ulKey set before SerializeSend.
    /// </summary>
    public CMsg_EquipResolve(ulong key) : base(eServerPrivate.MSG_CBM_REQ_EQUIP_BREAK)
    {
        ulKey = key;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The payload is the key alone.
        Msg.SerializeX(ulKey);
    }
}
