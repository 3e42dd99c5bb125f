/// <summary>
/// 请求公会的申请列表, 构造即发送.
/// </summary>
public class CMsgC2SApplyList : SMsgC2SBase
{
    public uint uiGuildID;

    public CMsgC2SApplyList(uint guildID) : base(eServerPrivate.MSG_CBMR_REQ_APPLYLIST)
    {
        // Set before SerializeSend, which runs in the constructor, so Serialize writes the given
        // guild ID.
        uiGuildID = guildID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The message body is this single uint.
        Msg.Serialize(uiGuildID);
    }
}
