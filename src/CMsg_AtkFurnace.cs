/// <summary>
/// 公会战攻击 ucType 号丹炉, 构造即发送.
/// </summary>
public class CMsg_AtkFurnace : SMsgC2SBase
{
    public byte ucType;

    public CMsg_AtkFurnace(byte type) : base(eServerPrivate.MSG_CBM_REQ_ATTACK_FURNACE)
    {
        ucType = type;
        // Sending happens in the constructor, so ucType is assigned first for Serialize to write
        // it.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(ucType);
    }
}
