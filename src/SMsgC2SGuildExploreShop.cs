/// <summary>
/// 请求公会探险商店, 没有消息体, 构造即发送.
/// </summary>
public class SMsgC2SGuildExploreShop : SMsgC2SBase
{
    public SMsgC2SGuildExploreShop() : base(eServerPrivate.MSG_CBM_REQ_OPEN_EXPLORE_SHOP)
    {
        SerializeSend();
    }
}
