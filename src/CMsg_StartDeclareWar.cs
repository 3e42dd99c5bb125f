/// <summary>
/// 向 uiGuildID 公会宣战, 构造即发送.
/// </summary>
public class CMsg_StartDeclareWar : SMsgC2SBase
{
    public uint uiGuildID;

    /// <summary>
    /// Each new instance sends one declare-war request; the target ID is set before SerializeSend.
    /// </summary>
    public CMsg_StartDeclareWar(uint guildID) : base(eServerPrivate.MSG_CBMR_REQ_DECLARE_GUILDWAR)
    {
        uiGuildID = guildID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The payload is the target guild ID alone.
        Msg.Serialize(uiGuildID);
    }
}
