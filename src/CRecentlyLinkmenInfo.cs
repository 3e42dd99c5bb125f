/// <summary>
/// 最近联系人: 私聊过的角色, btChatNum 是未读消息数.
/// </summary>
public class CRecentlyLinkmenInfo
{
    public uint uiCharacterID;
    public uint uiAccountID;
    public string strName;
    public byte btChatNum;
}
