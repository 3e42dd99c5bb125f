/// <summary>
/// 请求公会战报告, 没有消息体, 构造即发送.
/// </summary>
public class CMsg_War_Reports : SMsgC2SBase
{
    public CMsg_War_Reports() : base(eServerPrivate.MSG_CBMR_REQ_GUILDWAR_REPORTS)
    {
        SerializeSend();
    }
}
