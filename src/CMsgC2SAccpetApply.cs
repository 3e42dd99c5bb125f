/// <summary>
/// 接受 uiCharID 的入会申请, 构造即发送.
/// </summary>
public class CMsgC2SAccpetApply : SMsgC2SBase
{
    public uint uiCharID;

    public CMsgC2SAccpetApply(uint charID) : base(eServerPrivate.MSG_CBMR_REQ_ACCPET_APPLY)
    {
        // Set before SerializeSend, which runs in the constructor, so Serialize writes the given
        // ID.
        uiCharID = charID;
        SerializeSend();
    }

    protected override void Serialize(CMsg Msg)
    {
        // The message body is this single uint.
        Msg.Serialize(uiCharID);
    }
}
