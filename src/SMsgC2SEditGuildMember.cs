/// <summary>
/// 编辑公会成员; 操作类型(踢出/禅让/罢免/授职)放在消息头的 extra 里.
/// </summary>
public class SMsgC2SEditGuildMember : SMsgC2SBase
{
    public uint uiMemberCharID;

    /// <summary>
    /// The constructor does not send, so uiMemberCharID must be set before the message is
    /// serialized.
    /// </summary>
    public SMsgC2SEditGuildMember() : base(eServerPrivate.MSG_CBM_REQ_EDIT_MEMBER)
    {
    }

    protected override void Serialize(CMsg Msg)
    {
        Msg.Serialize(uiMemberCharID);
    }
}
