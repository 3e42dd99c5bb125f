/// <summary>
/// 装备 ulKey 自动强化 ucTimes 次, 构造即发送.
/// </summary>
public class CMsg_OneKeyEquipLevelUp : SMsgC2SBase
{
    public ulong ulKey;
    public byte ucTimes;

    /// <summary>
    /// Both fields are set before SerializeSend, so one construction sends one request with this
    /// key and count.
    /// </summary>
    public CMsg_OneKeyEquipLevelUp(ulong key, byte times) : base(eServerPrivate.MSG_CBM_REQ_ONEKEY_EQUIP_UP)
    {
        ulKey = key;
        ucTimes = times;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // Wire order is the key first, then the times byte, the reverse of CMsg_EquipPut.
        Msg.SerializeX(ulKey).Serialize(ucTimes);
    }
}
