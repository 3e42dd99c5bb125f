/// <summary>
/// eCF_Max equals the count of real sources, 8, and can size per-source arrays.
/// </summary>
public enum eChatFrom
{
	eCF_World,
	eCF_City,//NPC城池
	eCF_Player,
	eCF_Guild,
	eCF_BanChat,
	eCF_horn,
	eCF_Announce,//公告
	eCF_Notice,//系统提示
	 eCF_Max,
}
