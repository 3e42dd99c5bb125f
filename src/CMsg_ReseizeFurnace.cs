/// <summary>
/// 公会战夺回 ucType 号丹炉, 构造即发送.
/// </summary>
public class CMsg_ReseizeFurnace : SMsgC2SBase
{
    public byte ucType;

    /// <summary>
    /// Each new instance sends one request right away; the furnace type is set before
    /// SerializeSend.
    /// </summary>
    public CMsg_ReseizeFurnace(byte type) : base(eServerPrivate.MSG_CBM_REQ_RESEIZE_FURNACE)
    {
        ucType = type;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The payload is one byte.
        Msg.Serialize(ucType);
    }
}
