/// <summary>
/// 副本难度/类型. 作为开始战役消息的 extra 发给服务器并由它带回到场景类型(m_SceneData.type),
/// 所以取值与 eCampaignType 一致: 普通 = eCT_ECTYPE, 精英 = eCT_SENIOR_ECTYPE.
/// </summary>
public enum EctypeType
{
    Normal = (int)eCampaignType.eCT_ECTYPE,
    Elite = (int)eCampaignType.eCT_SENIOR_ECTYPE,
    EctypeType_BaseProtect = 29,    //基地保护
    EctypeType_Endless = 30,        //无尽模式
}
