/// <summary>
/// 请求公会福利信息, 没有消息体, 构造即发送.
/// </summary>
public class SMsmC2SWellfareInfo : SMsgC2SBase
{
    public SMsmC2SWellfareInfo() : base(eServerPrivate.MSG_CBMR_REQ_WELLFARE_INFO)
    {
        SerializeSend();
    }
}
