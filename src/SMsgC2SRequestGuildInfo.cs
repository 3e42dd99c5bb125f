/// <summary>
/// 请求公会信息, 构造即发送.
/// </summary>
public class SMsgC2SRequestGuildInfo : SMsgC2SBase
{
    public uint uiGuildID;

    public SMsgC2SRequestGuildInfo(uint guildID) : base(eServerPrivate.MSG_CBM_REQ_GUILDINFO)
    {
        uiGuildID = guildID;
        // The ID is stored before SerializeSend so that Serialize writes it; constructing the
        // object is enough to send the request.
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(uiGuildID);
    }
}
