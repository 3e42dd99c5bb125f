/// <summary>
/// 公会战给 ucType 号丹炉设置守卫 uiCharID, 构造即发送.
/// </summary>
public class CMsg_SetGuard : SMsgC2SBase
{
    public byte ucType;
    public uint uiCharID;

    /// <summary>
    /// Both fields are set before SerializeSend, so each construction sends one request with this
    /// furnace and character.
    /// </summary>
    public CMsg_SetGuard(byte type, uint charID) : base(eServerPrivate.MSG_CBMR_REQ_SET_GUARD)
    {
        ucType = type;
        uiCharID = charID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // Wire order is the furnace type byte, then the character ID.
        Msg.Serialize(ucType).Serialize(uiCharID);
    }
}
