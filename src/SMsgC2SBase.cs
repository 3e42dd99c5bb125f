/// <summary>
/// 客户端请求消息的公共基类: 子类在构造时给出消息号, 在 Serialize 中按字段声明顺序写入消息体;
/// SerializeSend 组成 CMsgPacket, 把 extra 写进消息头后发给服务器.
/// </summary>
public abstract class SMsgC2SBase
{
    private eServerPrivate m_eMsgType;

    protected SMsgC2SBase(eServerPrivate msgType)
    {
        m_eMsgType = msgType;
    }

    /// <summary>
    /// 按字段顺序写入消息体, 没有字段的请求不用重写.
    /// </summary>
    protected virtual void Serialize(CMsg Msg)
    {
    }

    public void SerializeSend(byte extra = 0)
    {
        CMsgPacket msg = new CMsgPacket(m_eMsgType);
        msg.SetMsgExtra(extra);
        Serialize(msg);
        msg.SendMsgToServer(true, 10f, null);
    }
}
