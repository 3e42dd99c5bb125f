/// <summary>
/// 一条聊天消息: 由 CChatManager.Deserialize 从服务器消息读出, 按频道保存.
/// </summary>
public class CChatInfo
{
    public eChatFrom ChatFrom;
    /// <summary>
    /// 发送者账号ID
    /// </summary>
    public uint uiID;
    public string FromName;
    public string ToName;
    public string Content;
    /// <summary>
    /// 私聊对方 (或发送者) 的角色ID
    /// </summary>
    public uint uiTargetCharID;
    public ushort usTargetHeroID;
    public byte ucNameColor;
    /// <summary>
    /// 私聊对方的状态
    /// </summary>
    public eChatState state;
}
