/// <summary>
/// 竞技场清除挑战冷却, 没有消息体, 构造即发送.
/// </summary>
public class MsgAreanClearCD : SMsgC2SBase
{
    public MsgAreanClearCD() : base(eServerPrivate.MSG_CBM_REQ_ARENA_CLEARCD)
    {
        SerializeSend();
    }
}
