/// <summary>
/// 请求公会成员自己的成员信息, 构造即发送.
/// </summary>
public class SMsgC2SViewGuildMember : SMsgC2SBase
{
    public uint uiCharID;

    public SMsgC2SViewGuildMember(uint charID) : base(eServerPrivate.MSG_CBM_REQ_VIEW_MEMBER)
    {
        uiCharID = charID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The message body is this single character ID and nothing else.
        Msg.Serialize(uiCharID);
    }
}
