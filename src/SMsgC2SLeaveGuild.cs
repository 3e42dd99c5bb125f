/// <summary>
/// 离开公会, 没有消息体.
/// </summary>
public class SMsgC2SLeaveGuild : SMsgC2SBase
{
    public SMsgC2SLeaveGuild() : base(eServerPrivate.MSG_CBM_REQ_LEAVEGUILD)
    {
    }
}
