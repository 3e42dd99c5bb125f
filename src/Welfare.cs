/// <summary>
/// 公会福利的一项 (Welfare.txt 一行, 列见 eWelfare): 由 WelfareConfig 读入 GameConfig.m_WelfareDic.
/// 本公会该项排名第一的成员 (bFirst) 可以领取一次 (bGot); 这两个状态由福利信息和领取的回复设置.
/// </summary>
public class Welfare
{
    public eWellfareType Type;
    public string Title;
    public string Content;
    public string Icon;
    /// <summary>
    /// 自己是该项的第一名
    /// </summary>
    public bool bFirst;
    /// <summary>
    /// 已经领取
    /// </summary>
    public bool bGot;

    public bool IsFirst()
    {
        return bFirst;
    }

    /// <summary>
    /// 还可以领取 (没有领过)
    /// </summary>
    public bool IsGet()
    {
        return !bGot;
    }

    /// <summary>
    /// 请求领取这一项福利, 类型放在消息的附加字节
    /// </summary>
    public void SendMsg()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_GUILD_WELLFARE);
        msg.SetMsgExtra((byte)Type);
        msg.SendMsgToServer();
    }
}
