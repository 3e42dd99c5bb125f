public enum  eCampaignType
{
	/// <summary>
	/// NONE = 0, so an unset campaign is not a real mode; later values are implicit.
	/// </summary>
	NONE = 0,
	eCT_ECTYPE,
	eCT_ARENA,
	eCT_BOSSTOWER,
	eCT_SPIRITWORLD,			
	eCT_DEVIL,					//恶魔
	eCT_ZOMBIE,					//僵尸
	eCT_SKULL,					//骷髅
	eCT_FAM,					//精灵农场
	eCT_FALLENNEST,				//堕神巢穴
	eCT_GOLDENLAND,				//黄金国度
	eCT_FRESHENEMY,				//强敌来袭
	eCT_ARMAGEDDON,				//密保战场
	eCT_STORY,					//剧情副本
	eCT_EXPEDITION,				//英雄远征
	eCT_TRAP,					//陷阱副本
	eCT_ROB,					//掠夺
	eCT_BACKSTAB,				//背刺
	eCT_LIFEWELL,				//生命之井
	eCT_SENIOR_ECTYPE,			//高级副本
	eCT_STORM,					//风暴经验副本
	eCT_CITYMASTER,				//领主挑战
	eCT_BIGBOSS,				//大Boss挑战
	eCT_GUILDBOSS,				//公会Boss
	eCT_GUILDEXPLORE,			//公会探索副本
	eCT_SKYCITY,				//天空之城
	eCT_PVP,					//pvp战,
	/// <summary>
	/// Added at the end so the values above keep their indices.
	/// </summary>
	eCT_LevelBoss,          //限时缔造boss
	eCT_SINGLE,				//单人
}
