/// <summary>
/// 玩家发起的活动请求放在消息头 extra 中的类型; 服务器原样带回, 作为 eCampaignType 使用.
/// </summary>
public enum eMsgFromPlayerType
{
    ACT_BIGBOSS = (int)eCampaignType.eCT_BIGBOSS,
}
