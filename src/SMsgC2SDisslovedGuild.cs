/// <summary>
/// 解散公会(会长), 没有消息体.
/// </summary>
public class SMsgC2SDisslovedGuild : SMsgC2SBase
{
    public SMsgC2SDisslovedGuild() : base(eServerPrivate.MSG_CBM_REQ_DISSLOVED_GUILD)
    {
    }
}
