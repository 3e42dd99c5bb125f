/// <summary>
/// 请求公会拍卖信息, 没有消息体, 构造即发送.
/// </summary>
public class MsgGuildAuction : SMsgC2SBase
{
    public MsgGuildAuction() : base(eServerPrivate.MSG_CBM_REQ_AUCTION_INFO)
    {
        SerializeSend();
    }
}
