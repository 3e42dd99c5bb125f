/*
 * Holds the game's static configuration tables in memory and answers lookups into them. Each Load
 * method receives the full text of one table and walks it either row by row with a tab-separated
 * CSVReader or element by element with CXMLReaderWrapper and CXMLItemChild.TryGetChild. It builds
 * one record per row or element and stores it in a public dictionary, list or struct field,
 * usually keyed by the table's ID column. The Get methods read those fields back by ID; when an
 * entry is missing they return null, zero or a fixed sentinel, often after logging an error or
 * raising a UAssert, so a table must be loaded before its getters are used. Some loaders also
 * write into other shared objects such as CAccountData, GameGlobal, CapacityDataManage and
 * GoldDataManage, and some methods reach the tables through Single<GameConfig>.Instance rather
 * than through this.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The table fields are public and are created once with the object. Many loaders only add to them
/// and never clear them, so calling such a loader twice appends duplicate list entries and, where
/// Dictionary.Add is used, throws on the first repeated key. LoadArtifactLootingConfig is the only
/// loader that calls Clear before filling its table.
/// </summary>
public class GameConfig
{
	/// <summary>
	/// Forwards to Single&lt;GameConfig&gt;.Instance. GetShopItemData, EquipLevelStageInfo,
	/// GetFashionSkin, GetEquipBaseAttribute, LoadStarCondition, LoadForeNoticeInfo and ceshiTxt
	/// use that same property internally, so they read and write that object even when they are
	/// called on another GameConfig.
	/// </summary>
	public static GameConfig Instance { get { return Single<GameConfig>.Instance; } }
	public bool isCryptograph;
	public string APPStoreURL;
	/// <summary>
	/// Replaced by a new CNameGenerate on every LoadNameGenerateInfo call, which also returns it.
	/// </summary>
	public CNameGenerate cname_generate;
	public bool isOpenDeamActive;
	private string key = "CONFIG_KEY_PLACEHOLDER";

	/// <summary>
	/// Scene ID to scene description, built by LoadSceneDataInfo. Scenes whose model ID is below
	/// 1000 carry an NPC table, and the others carry combat areas. Scene 1 is the only scene
	/// GetNpcInfo searches.
	/// </summary>
	public Dictionary<ushort, CSceneData> m_SceneDataDic = new Dictionary<ushort, CSceneData>();

	/// <summary>
	/// Monster ID to monster record from LoadMonsterInfo. When an ID repeats, the first row stays
	/// and the later one is only logged.
	/// </summary>
	public Dictionary<uint, CMonsterInfo> m_MonsterInfoDic = new Dictionary<uint, CMonsterInfo>();

	/// <summary>
	/// Attribute group byte, then level byte, then the non-zero attribute values of that row.
	/// LoadMonsterAttributeInfo keeps the first row for a repeated group and level, and
	/// GetMonsterAttribute walks both levels.
	/// </summary>
	public Dictionary<byte, Dictionary<byte, Dictionary<eAttribute, float>>> m_MonsterAttributeDic = new Dictionary<byte, Dictionary<byte, Dictionary<eAttribute, float>>>();

	/// <summary>
	/// Hero ID to hero record, which includes the hero's non-zero attribute columns.
	/// </summary>
	public Dictionary<ushort, CHeroInfo> m_HeroInfoDic = new Dictionary<ushort, CHeroInfo>();

	/// <summary>
	/// Hero ID to the character job data read by LoadCharacterJobInfo.
	/// </summary>
	public Dictionary<ushort, CCharacterJobInfo> m_CharacterJobInfoDic = new Dictionary<ushort, CCharacterJobInfo>();

	/// <summary>
	/// Tip ID to tip. GetLoadingTipsInfoRandom draws IDs from 0 to Count - 1, so it finds a tip on
	/// every draw only when the IDs are exactly that consecutive range.
	/// </summary>
	public Dictionary<uint, CLoadingTips> m_CLoadingTips = new Dictionary<uint, CLoadingTips>();

	/// <summary>
	/// Item ID to item record from LoadItemInfo. GetItemInfo, GetNextItemInfo and
	/// EquipLevelStageInfo all read it.
	/// </summary>
	public Dictionary<ushort, CItem> m_CItemDic = new Dictionary<ushort, CItem>();

	/// <summary>
	/// Fashion ID to fashion record. The skin data of the same rows goes into m_FashionSuitDic
	/// through InsertFashionSuit.
	/// </summary>
	public Dictionary<ushort, CFashion> m_CFashionDic = new Dictionary<ushort, CFashion>();

	/// <summary>
	/// Keyed by the pair (fashion number, quality) that LoadFashionPlusInfo builds from columns 0
	/// and 1.
	/// </summary>
	public Dictionary<sFashionPlusID, CFashionPlus> m_CFashionPlusDic = new Dictionary<sFashionPlusID, CFashionPlus>();

	/// <summary>
	/// Task ID to task. A repeated ID is logged and the first row is kept.
	/// </summary>
	public Dictionary<ushort, CTaskInfo> m_CTaskDic = new Dictionary<ushort, CTaskInfo>();

	public Dictionary<uint, ushort> m_CTaskIndex = new Dictionary<uint, ushort>();

	/// <summary>
	/// Indexed by position. LoadConfigMapInfo numbers chapters from 0 in file order and appends
	/// them, so a chapter's usId equals its index, which is what GetChapterInfo relies on.
	/// </summary>
	public List<CChapterInfo> m_CChapterInfos = new List<CChapterInfo>();

	/// <summary>
	/// LoadClientRandInfo stops adding once four entries are stored, so this holds at most four
	/// reward sets, taken from the first rows of the table.
	/// </summary>
	public Dictionary<ushort, SRandReward> m_RandRewardDic = new Dictionary<ushort, SRandReward>();

	/// <summary>
	/// Shop slot keyed by (shop, package, index). When a key repeats, the first slot is kept.
	/// </summary>
	public Dictionary<SShopKey, CShopItem> m_ShopItemDic = new Dictionary<SShopKey, CShopItem>();

	/// <summary>
	/// Shop type to the full shop tree of packages and slots.
	/// </summary>
	public Dictionary<byte, CShopItemInfo> m_ShopItemInfoDic = new Dictionary<byte, CShopItemInfo>();

	/// <summary>
	/// Keyed by each row's usSceneID. GetBossTowerTotalLevel returns its Count, and
	/// GetBossTowerInfo looks its argument up among these keys.
	/// </summary>
	public Dictionary<ushort, CBossTowerInfo> m_BossTowerDic = new Dictionary<ushort, CBossTowerInfo>();

	/// <summary>
	/// Layer ID to that layer's towers, in file order; these are the same objects stored in
	/// m_BossTowerDic.
	/// </summary>
	public Dictionary<ushort, List<CBossTowerInfo>> m_BossTowerDicByLayer = new Dictionary<ushort, List<CBossTowerInfo>>();

	/// <summary>
	/// Item ID to the shops, interfaces, map points and pictures that tell where the material can
	/// be obtained.
	/// </summary>
	public Dictionary<ushort, SMaterialOrigin> m_MaterialOriginDic = new Dictionary<ushort, SMaterialOrigin>();

	/// <summary>
	/// Map ID to pet map entry from LoadSpiritWorldInfo.
	/// </summary>
	public Dictionary<ushort, SPetMap> m_SPetMapDic = new Dictionary<ushort, SPetMap>();

	/// <summary>
	/// Story ID, then step ID, to one story step. GetStroyStepCount counts the inner entries.
	/// </summary>
	public Dictionary<ushort, Dictionary<ushort, CStory>> m_StoryDic = new Dictionary<ushort, Dictionary<ushort, CStory>>();

	/// <summary>
	/// Icon group ID to its icon layout. Each group's IconDic maps a UI state to its unlock rule,
	/// and GetLockLevel and GetLevelLockInfo search those rules across all groups.
	/// </summary>
	public Dictionary<byte, CIconInfo> m_IconInfoDic = new Dictionary<byte, CIconInfo>();

	/// <summary>
	/// VIP level to its VIP row.
	/// </summary>
	public Dictionary<byte, SVIP> m_vipMap = new Dictionary<byte, SVIP>();

	/// <summary>
	/// Suit ID to a map of hero byte to name, from LoadSuitInfo.
	/// </summary>
	public Dictionary<ushort, Dictionary<byte, string>> m_suitMap = new Dictionary<ushort, Dictionary<byte, string>>();

	/// <summary>
	/// Only the pay rows for the current channel, or for channel 2 when the current channel has
	/// none. GetPayInfo scans it by pay level.
	/// </summary>
	public List<SPay> m_payList = new List<SPay>();

	public List<SFam> m_famList = new List<SFam>();

	public List<SDarkPortal> m_DarkPortalList = new List<SDarkPortal>();

	/// <summary>
	/// Buy-count type to its per-VIP-level counts and gem costs.
	/// </summary>
	public Dictionary<byte, SBuyCount> m_buyCountList = new Dictionary<byte, SBuyCount>();

	/// <summary>
	/// Sign-in calendars keyed by the OpenMonth attribute of each top-level element.
	/// </summary>
	public Dictionary<byte, SSiginData> m_siginDataMap = new Dictionary<byte, SSiginData>();

	/// <summary>
	/// Title ID to title record.
	/// </summary>
	public Dictionary<byte, CTitleinfo> m_TitleinfoList = new Dictionary<byte, CTitleinfo>();

	/// <summary>
	/// Gem item ID to its attribute values, read by GetGemInfoTypeValue and GetGemAttributeDic.
	/// </summary>
	public Dictionary<ushort, SGemInfo> m_inlayGemMap = new Dictionary<ushort, SGemInfo>();

	public Dictionary<ushort, CGiftInfo> m_CGiftInfos = new Dictionary<ushort, CGiftInfo>();

	/// <summary>
	/// Message ID to local text.
	/// </summary>
	public Dictionary<ushort, SLocalText> m_CLocalTextMap = new Dictionary<ushort, SLocalText>();

	/// <summary>
	/// Legion level, widened to ushort, to its experience and member requirements.
	/// </summary>
	public Dictionary<ushort, SLegion> m_CSLegionMap = new Dictionary<ushort, SLegion>();

	public List<RuneGroove> m_CSRuneGroove = new List<RuneGroove>();

	public List<RuneAttribute> m_CSRuneAttribute = new List<RuneAttribute>();

	/// <summary>
	/// Filled by LoadFallenNestInfoConfig from the first top-level element of its table; later
	/// elements are not read.
	/// </summary>
	public SFallenNestInfo m_FallenNestInfo;

	/// <summary>
	/// Set by LoadPitfallInfoConfig from the first top-level element of its table, through
	/// LoadDifficultEctypeInfo.
	/// </summary>
	public SDifficultEctypeInfo m_PitfallInfo;

	/// <summary>
	/// Set by LoadMagicEctypeConfig from the first top-level element of its table, through
	/// LoadDifficultEctypeInfo.
	/// </summary>
	public SDifficultEctypeInfo m_MagicEctypeInfo;

	/// <summary>
	/// Filled by LoadGoldNationConfig from the first top-level element of its table.
	/// </summary>
	public SGoldNation m_GoldNationInfo;

	/// <summary>
	/// Arena rewards keyed by the upper end of their rank range (usLimitEnd), so two ranges with
	/// the same end cannot both be stored.
	/// </summary>
	public Dictionary<uint, SArenaReward> ArenaRewardDic = new Dictionary<uint, SArenaReward>();

	/// <summary>
	/// Shop type to display data, whose item lists are keyed by a Vector2 level range.
	/// </summary>
	public Dictionary<byte, SShopView> ShopViewDic = new Dictionary<byte, SShopView>();

	/// <summary>
	/// Guild skill ID to skill row.
	/// </summary>
	public Dictionary<ushort, GuildSkillData> m_dicGuildSkillData = new Dictionary<ushort, GuildSkillData>();

	/// <summary>
	/// Skill type to its skills in file order, holding at most one entry per skill ID.
	/// </summary>
	public Dictionary<ushort, List<GuildSkillData>> m_dicGuildTypeSkillData = new Dictionary<ushort, List<GuildSkillData>>();

	/// <summary>
	/// Filled by LoadLastDayBattleConfig from the first top-level element of its table.
	/// </summary>
	public LastDayBattleData m_lastDayBattleData = new LastDayBattleData();

	public List<string> m_friendApply = new List<string>();

	/// <summary>
	/// Player levels at which IsPlayerLevelUpToHome answers true.
	/// </summary>
	public List<byte> m_guideLevel = new List<byte>();

	/// <summary>
	/// AI type to the friend and enemy AI maps.
	/// </summary>
	public Dictionary<byte, CAIData> m_AIDataDic = new Dictionary<byte, CAIData>();

	/// <summary>
	/// Scene ID to expedition stage. GetExpeditionData hands out this dictionary itself.
	/// </summary>
	public Dictionary<ushort, ExpeditionData> m_expeditionDic = new Dictionary<ushort, ExpeditionData>();

	public Dictionary<ushort, CLimitLotteryAwardInfo> m_limitLotteryDic = new Dictionary<ushort, CLimitLotteryAwardInfo>();

	public Dictionary<byte, CLimitLotteryGiftInfo> m_limitLotteryGiftInfoDic = new Dictionary<byte, CLimitLotteryGiftInfo>();

	public List<ushort> m_LimitLotteryShowItemList = new List<ushort>();

	public List<SComboAddtion> m_ComboAddtionList = new List<SComboAddtion>();

	public Dictionary<byte, CLoginPetInfo> m_CLoginPetDic = new Dictionary<byte, CLoginPetInfo>();

	/// <summary>
	/// Per-level show flags set at runtime by AddExpeditionLevel. The first value stored for a
	/// level is never replaced.
	/// </summary>
	public Dictionary<ushort, bool> m_showEnemyDic = new Dictionary<ushort, bool>();

	/// <summary>
	/// Enemy teams per expedition level, stored once by AddExpeditionTeamData.
	/// </summary>
	public Dictionary<ushort, List<CArenaMember>> m_ExpeditionEnemyTreamDic = new Dictionary<ushort, List<CArenaMember>>();

	/// <summary>
	/// Item ID to VIP shop entry with its price ladder.
	/// </summary>
	public Dictionary<ushort, CVipShopItemInfo> m_VipShopItemDic = new Dictionary<ushort, CVipShopItemInfo>();

	/// <summary>
	/// Task ID to next-day gift.
	/// </summary>
	public Dictionary<byte, CTomorrowGift> m_TomorronGiftDic = new Dictionary<byte, CTomorrowGift>();

	/// <summary>
	/// Tree level to god tree row.
	/// </summary>
	public Dictionary<ushort, GodTreeData> m_GodTreeDic = new Dictionary<ushort, GodTreeData>();

	public GodTreeData m_GodTreeData = new GodTreeData();

	/// <summary>
	/// Artifact ID to artifact record holding per-level attribute arrays.
	/// </summary>
	public Dictionary<ushort, CArtifactInfo> m_ArtifactDic = new Dictionary<ushort, CArtifactInfo>();

	/// <summary>
	/// Artifact ID, then forge level, to forge data. GetMaxArtifactForgeLevel derives the top level
	/// from the inner count.
	/// </summary>
	public Dictionary<ushort, Dictionary<byte, CArtifactForge>> m_ArtifactForgeDic = new Dictionary<ushort, Dictionary<byte, CArtifactForge>>();

	/// <summary>
	/// Artifact level to energy data. GetAccidentPower returns its usEnergyReward.
	/// </summary>
	public Dictionary<byte, CArtifactEnergyInfo> m_ArtifactEnergyDic = new Dictionary<byte, CArtifactEnergyInfo>();

	/// <summary>
	/// Page number, then level ID, to looting data. LoadArtifactLootingConfig fills only page 1,
	/// with IDs counted from 1.
	/// </summary>
	public Dictionary<ushort, Dictionary<ushort, FightChapterData>> m_FighChapterDic = new Dictionary<ushort, Dictionary<ushort, FightChapterData>>();

	/// <summary>
	/// Star-condition ID to its condition map, loaded through the Single instance.
	/// </summary>
	public Dictionary<ushort, Dictionary<eStarCondition, ushort[]>> starCondition = new Dictionary<ushort, Dictionary<eStarCondition, ushort[]>>();

	/// <summary>
	/// Chat channel ID to cooldown, read by GetChatCD.
	/// </summary>
	public Dictionary<byte, byte> m_ChatCDDic = new Dictionary<byte, byte>();

	/// <summary>
	/// Campaign type to its resurrection rules.
	/// </summary>
	public Dictionary<eCampaignType, CResurrect> m_resurrectDic = new Dictionary<eCampaignType, CResurrect>();

	/// <summary>
	/// Refilled by LoadWorldBossConfig. Its lists are recreated for each top-level element, so the
	/// last element's data is what remains.
	/// </summary>
	public CWorldBoss m_worldBoss = new CWorldBoss();

	/// <summary>
	/// One entry per player-level band, in file order.
	/// </summary>
	public List<CWorldBossReward> m_worldBossRewardList = new List<CWorldBossReward>();

	/// <summary>
	/// Guild settings plus the guild-level table that GetGuildData reads.
	/// </summary>
	public CGuild m_guildData = new CGuild();

	/// <summary>
	/// Exploration settings and stage list, filtered by guild level in GetExplorationData.
	/// </summary>
	public CGuildExploration m_guildExploration = new CGuildExploration();

	/// <summary>
	/// Suppression settings and fight list, filtered by guild level in GetCurrentFight.
	/// </summary>
	public CGuildSuppress m_suppress = new CGuildSuppress();

	/// <summary>
	/// Magic array level to info.
	/// </summary>
	public Dictionary<byte, CMagicArrayInfo> m_MagicArrayDic = new Dictionary<byte, CMagicArrayInfo>();

	/// <summary>
	/// Magic array skill ID to info.
	/// </summary>
	public Dictionary<byte, CMagicArraySkillInfo> m_MagicArraySkillDic = new Dictionary<byte, CMagicArraySkillInfo>();

	/// <summary>
	/// Alchemy names and per-level data from LoadMetallurgyInfo.
	/// </summary>
	public CMetallurgy m_metallurgy = new CMetallurgy();

	/// <summary>
	/// Donation type to donation, read by GetGuildDonate and GetGuildDonateDic.
	/// </summary>
	public Dictionary<eDonateType, CGuildDonate> m_DonateDic = new Dictionary<eDonateType, CGuildDonate>();

	public Dictionary<eWellfareType, Welfare> m_WelfareDic = new Dictionary<eWellfareType, Welfare>();

	/// <summary>
	/// Replaced by each row of LoadLordOfCityConfigConfig, so it holds the last row.
	/// </summary>
	public CCityData m_cityData = new CCityData();

	/// <summary>
	/// Home-screen button to the world position read by LoadMainFuncConfig.
	/// </summary>
	public Dictionary<eClickBtnMove, Vector3> m_ClickHomeBtn = new Dictionary<eClickBtnMove, Vector3>();

	/// <summary>
	/// Replaced by each row of LoadArtifactLootingConfig, so it holds the table's last row.
	/// </summary>
	public FightChapterData RobFightData = new FightChapterData();

	public Vector3 m_objMainRoadPos = Vector3.zero;

	public Dictionary<ushort, CGuildPrice> m_GuildPriceDic = new Dictionary<ushort, CGuildPrice>();

	public CGuildWar m_GuildWar = new CGuildWar();

	/// <summary>
	/// Wing ID to wing. Rows with a malformed price are left out.
	/// </summary>
	public Dictionary<ushort, CWingInfo> m_WingDic = new Dictionary<ushort, CWingInfo>();

	/// <summary>
	/// Scene ID to sky city stage.
	/// </summary>
	public Dictionary<ushort, CSkyCityInfo> m_SkyCityDic = new Dictionary<ushort, CSkyCityInfo>();

	/// <summary>
	/// Appended by both LoadAbattoirRewardConfig and LoadAbattoirRewardInfo.
	/// </summary>
	public List<AbattoirAwark> m_abattorirAwarkList = new List<AbattoirAwark>();

	/// <summary>
	/// Random-attribute set ID to its value ranges and color bands.
	/// </summary>
	public Dictionary<ushort, CEquipRandAttInfo> m_EquipRandAttDic = new Dictionary<ushort, CEquipRandAttInfo>();

	/// <summary>
	/// Item ID to a list indexed by equip level. GetEquipLevelInfo uses the level byte as the
	/// position in the list.
	/// </summary>
	public Dictionary<ushort, List<CEquipLevel>> _equipLevelInfo = new Dictionary<ushort, List<CEquipLevel>>();

	/// <summary>
	/// Item ID to its refine rows in file order. GetEquipRefineInfo indexes the list and
	/// GetCurrentEquipMaxRefine reads its last row.
	/// </summary>
	public Dictionary<uint, List<EquipRefineInfo>> _equipRefineInfo = new Dictionary<uint, List<EquipRefineInfo>>();

	/// <summary>
	/// Type, then point, then level, to a CBlood entry.
	/// </summary>
	public Dictionary<byte, Dictionary<byte, Dictionary<byte, CBlood>>> m_Blood = new Dictionary<byte, Dictionary<byte, Dictionary<byte, CBlood>>>();

	/// <summary>
	/// Refine thresholds in file order. GetAllEquipRefineLevel counts how many of them the weakest
	/// piece reaches.
	/// </summary>
	public List<EquipEffectInfo> m_EquipEffectList = new List<EquipEffectInfo>();

	public List<CEquipUnlock> m_EquipUnlockList = new List<CEquipUnlock>();

	/// <summary>
	/// Task type byte to task config.
	/// </summary>
	public Dictionary<byte, CTaskConfigInfo> m_TaskConfigDic = new Dictionary<byte, CTaskConfigInfo>();

	/// <summary>
	/// Activity ID to sort order. GetActivitySort returns 255 for unknown IDs.
	/// </summary>
	public Dictionary<byte, byte> m_ActivitySortDic = new Dictionary<byte, byte>();

	public CArenaChallenge arenaChallenge = new CArenaChallenge();

	public List<RobRankData> m_RobRankList = new List<RobRankData>();

	public List<SMsgS2CRobReports> m_RobInfoList = new List<SMsgS2CRobReports>();

	/// <summary>
	/// Card ID to contract data.
	/// </summary>
	public Dictionary<ushort, ContractData> m_changeCardDic = new Dictionary<ushort, ContractData>();

	/// <summary>
	/// Card ID, widened to uint, to its level rows in file order.
	/// </summary>
	public Dictionary<uint, List<ContractAttributeData>> m_changeCardAttributeDic = new Dictionary<uint, List<ContractAttributeData>>();

	/// <summary>
	/// Suit ID, then piece count, to the attributes that tier grants.
	/// </summary>
	public Dictionary<ushort, Dictionary<byte, Dictionary<eAttribute, float>>> m_equipSuitDic = new Dictionary<ushort, Dictionary<byte, Dictionary<eAttribute, float>>>();

	public Dictionary<ushort, List<ushort>> m_equipSuitItemDic = new Dictionary<ushort, List<ushort>>();

	/// <summary>
	/// Mail ID to the raw text of column 2.
	/// </summary>
	public Dictionary<ushort, string> m_MailData = new Dictionary<ushort, string>();

	/// <summary>
	/// ceshiTxt looks this up with the part after '=' of each TextList entry.
	/// </summary>
	public Dictionary<string, string> LocalLanguag = new Dictionary<string, string>();

	public Dictionary<ushort, CPlotTastInfo> m_PlotTaskDic = new Dictionary<ushort, CPlotTastInfo>();

	public Dictionary<byte, CPlotChapterInfo> m_PlotChapterDic = new Dictionary<byte, CPlotChapterInfo>();

	/// <summary>
	/// Level to fore-notice entry, filled through the Single instance.
	/// </summary>
	public Dictionary<byte, CForeNoticeInfo> m_ForeNoticeDic = new Dictionary<byte, CForeNoticeInfo>();

	public Dictionary<ushort, List<CPetLevel>> PetLevelDic = new Dictionary<ushort, List<CPetLevel>>();

	public Dictionary<ushort, List<CPetEquip>> PetEquipDic = new Dictionary<ushort, List<CPetEquip>>();

	public List<CGradeBoss> GradeBossDic = new List<CGradeBoss>();

	public Dictionary<byte, CForce> ForcrDic = new Dictionary<byte, CForce>();

	public List<AbattoirDataInfo> adbttoirRankData = new List<AbattoirDataInfo>();

	public List<SMsgS2CPVPReports> m_PvpReports = new List<SMsgS2CPVPReports>();

	/// <summary>
	/// Replaced by each row of LoadAbattoirInfoConfig, so it holds the last row.
	/// </summary>
	public CAbattoirInfoData m_CAbattoirInfoData = new CAbattoirInfoData();

	public Dictionary<ushort, CEquipBreak> EquipBreakDic = new Dictionary<ushort, CEquipBreak>();

	public Dictionary<ushort, CPetInfo> PetInfoDic = new Dictionary<ushort, CPetInfo>();

	public Dictionary<SPetAttributeKey, CPetAttribute> PetAttributeDic = new Dictionary<SPetAttributeKey, CPetAttribute>();

	public Dictionary<byte, CPetSkillRate> PetSkillDic = new Dictionary<byte, CPetSkillRate>();

	public Dictionary<byte, CGuideData> GuideDataDic = new Dictionary<byte, CGuideData>();

	/// <summary>
	/// Suit ID to suit, created on demand by InsertFashionSuit. GetFashionSkin picks a skin in it
	/// by color type.
	/// </summary>
	public Dictionary<ushort, CFashionSuit> m_FashionSuitDic = new Dictionary<ushort, CFashionSuit>();

	/// <summary>
	/// Compared by ReadText, which writes only while this equals "PlotTask.txt".
	/// </summary>
	public string fileName = string.Empty;

	public Dictionary<string, string> fileNameDic = new Dictionary<string, string>();

	/// <summary>
	/// Lines of the form "...=key" that ceshiTxt checks against LocalLanguag.
	/// </summary>
	public List<string> TextList = new List<string>();

	public List<string> NameList = new List<string>();

	public Dictionary<string, List<string>> csDic = new Dictionary<string, List<string>>();

	public GameConfig()
	{
	}

	/// <summary>
	/// Looks the break data up with TryGetValue. A missing ID is logged and gives null, which
	/// GetMaxBreak and GetBaseBreakExp turn into 0.
	/// </summary>
	public CEquipBreak GetEquipBreak(ushort itemId)
	{
		CEquipBreak result = null;
		
		if (!this.EquipBreakDic.TryGetValue(itemId, out result))
		{
			UnityEngine.Debug.LogError("Not find key" + itemId);
			return null;
		}
		return result;
	}

	/// <summary>
	/// Returns 0 when the item has no break data, so a 0 result can also mean the data is absent.
	/// </summary>
	public uint GetMaxBreak(ushort itemId)
	{
		CEquipBreak equipBreak = this.GetEquipBreak(itemId);
		if (equipBreak == null)
		{
			return 0u;
		}
		return equipBreak.MaxValueOfBreak;
	}

	/// <summary>
	/// Same lookup as GetMaxBreak, returning the base break value, or 0 when the item has no break
	/// data.
	/// </summary>
	public uint GetBaseBreakExp(ushort itemId)
	{
		CEquipBreak equipBreak = this.GetEquipBreak(itemId);
		if (equipBreak == null)
		{
			return 0u;
		}
		return equipBreak.BaseValueOfBreak;
	}

	/// <summary>
	/// Checks with ContainsKey and then reads with the indexer. Returns null without logging when
	/// the task has no gift.
	/// </summary>
	public CTomorrowGift GetTomorrowGiftInfo(byte id)
	{
		if (this.m_TomorronGiftDic.ContainsKey(id))
		{
			return this.m_TomorronGiftDic[id];
		}
		return null;
	}

	public CGiftInfo GetGiftInfo(ushort ID)
	{
		if (this.m_CGiftInfos.ContainsKey(ID))
		{
			return this.m_CGiftInfos[ID];
		}
		return null;
	}

	/// <summary>
	/// Reads usCount of the gift. An unknown gift gives 0.
	/// </summary>
	public ushort GetGiftMaxCount(ushort giftID)
	{
		if (this.m_CGiftInfos.ContainsKey(giftID))
		{
			return this.m_CGiftInfos[giftID].usCount;
		}
		return 0;
	}

	/// <summary>
	/// The current chapter number comes from CAccountData.m_iCurrentChapter and is used directly as
	/// the index into m_CChapterInfos.
	/// </summary>
	public CChapterInfo GetCurrentChapterInfo()
	{
		int currentChapter = Single<CAccountData>.Instance.m_iCurrentChapter;
		return this.GetChapterInfo(currentChapter);
	}

	/// <summary>
	/// Each map point covers three stars, so the point index is starNum / 3 with integer division.
	/// For example, starNum 0 to 2 map to point 0, and starNum 7 maps to point 2.
	/// </summary>
	public CChapterInfo.CMapPoint GetMapPointInfo(int chapterID, int starNum)
	{
		CChapterInfo chapterInfo = this.GetChapterInfo(chapterID);
		if (chapterInfo == null)
		{
			return null;
		}
		// A point index past the end of listMap is logged with the chapter and point, and gives
		// null.
		if (starNum / 3 < chapterInfo.listMap.Count)
		{
			return chapterInfo.listMap[starNum / 3];
		}
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			"地图点信息没有找到：章节",
			chapterID,
			"关卡：",
			starNum / 3
		}));
		return null;
	}

	/// <summary>
	/// ID is a list position and is valid when it is below Count. A larger ID is logged and gives
	/// null.
	/// </summary>
	public CChapterInfo GetChapterInfo(int ID)
	{
		if (ID < this.m_CChapterInfos.Count)
		{
			return this.m_CChapterInfos[ID];
		}
		UnityEngine.Debug.LogError("章节信息没有找到：" + ID);
		return null;
	}

	public CSceneData GetSceneInfo(ushort ID)
	{
		CSceneData result;
		if (this.m_SceneDataDic.TryGetValue(ID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// NPCs are looked up only in scene 1, so an NPC defined in any other scene is reported as
	/// missing.
	/// </summary>
	public CNPC GetNpcInfo(uint id)
	{
		// Logs and returns null when scene 1 itself was never loaded.
		if (!this.m_SceneDataDic.ContainsKey(1))
		{
			UnityEngine.Debug.LogError("sceneCfg中未找到主城场景ID：1");
			return null;
		}
		if (!this.m_SceneDataDic[1].NPCList.ContainsKey(id))
		{
			UnityEngine.Debug.LogError("未找到NPC信息ID：" + id);
			return null;
		}
		return this.m_SceneDataDic[1].NPCList[id];
	}

	/// <summary>
	/// Builds the same composite key the loader used for m_ShopItemDic and reads through
	/// Single&lt;GameConfig&gt;.Instance. Returns null when the slot does not exist.
	/// </summary>
	public CShopItem GetShopItemData(byte shopID, byte packageID, byte index)
	{
		SShopKey key = new SShopKey(shopID, packageID, index);
		if (Single<GameConfig>.Instance.m_ShopItemDic.ContainsKey(key))
		{
			return Single<GameConfig>.Instance.m_ShopItemDic[key];
		}
		return null;
	}

	public CVipShopItemInfo GetVipShopItem(ushort itemID)
	{
		if (this.m_VipShopItemDic.ContainsKey(itemID))
		{
			return this.m_VipShopItemDic[itemID];
		}
		return null;
	}

	/// <summary>
	/// Two-level lookup: the attribute group must exist, and then the level inside it. A miss at
	/// either level raises a UAssert and returns null.
	/// </summary>
	public Dictionary<eAttribute, float> GetMonsterAttribute(byte attribute, byte level)
	{
        if (!this.m_MonsterAttributeDic.ContainsKey(attribute))
        {
            UAssert.Assert(false, "找策划", new string[]
		    {
				"monsterAttribute error" + attribute,
				"喊李哥"
		    });
		    return null;
        }

	    if (!this.m_MonsterAttributeDic[attribute].ContainsKey(level))
	    {
            UAssert.Assert(false, "找策划", new string[]
		    {
				"monsterAttribute error" + level,
				"喊李哥"
		    });
		    return null;
	    }
        // Returns the stored dictionary itself, so a caller that changes it changes the table.
        return this.m_MonsterAttributeDic[attribute][level];
    }

	/// <summary>
	/// TryGetValue; an unknown hero is logged and gives null.
	/// </summary>
	public CHeroInfo GetHeroInfo(ushort ID)
	{
		CHeroInfo result;
		if (this.m_HeroInfoDic.TryGetValue(ID, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("没有找到Hero：" + ID);
		return null;
	}

	/// <summary>
	/// An unknown monster raises a UAssert rather than a plain log, then gives null.
	/// </summary>
	public CMonsterInfo GetMonsterInfo(uint ID)
	{
		CMonsterInfo result;
		if (this.m_MonsterInfoDic.TryGetValue(ID, out result))
		{
			return result;
		}
		UAssert.Assert(false, "找策划", new string[]
		{
			"MonsterInfo error" + ID,
			"OK"
		});
		return null;
	}

	/// <summary>
	/// Returns null without logging for an unknown hero ID.
	/// </summary>
	public CCharacterJobInfo GetCharacterJobInfo(ushort usHeroID)
	{
		CCharacterJobInfo result;
		if (this.m_CharacterJobInfoDic.TryGetValue(usHeroID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// ID 0 stands for no item and returns null without logging, while any other unknown ID is
	/// logged.
	/// </summary>
	public CItem GetItemInfo(ushort uiID)
	{
		CItem result;
		if (this.m_CItemDic.TryGetValue(uiID, out result))
		{
			return result;
		}
        
        if (uiID != 0)
        {
            UnityEngine.Debug.LogError("没有找到物品" + uiID);
        }
		
		return null;
	}

	/// <summary>
	/// Follows the compose chain one step. It answers only when the item has exactly one compose
	/// result and that result is not 0; several results, none, or a "NULL" cell all give null.
	/// </summary>
	public CItem GetNextItemInfo(ushort itemID)
	{
		CItem itemInfo = this.GetItemInfo(itemID);
		if (itemInfo == null || itemInfo.sComposeResult == null)
		{
			return null;
		}
		if (itemInfo.sComposeResult.Count != 1 || itemInfo.sComposeResult[0] == 0)
		{
			return null;
		}
		return this.GetItemInfo(itemInfo.sComposeResult[0]);
	}

	/// <summary>
	/// Unknown fashion IDs are logged and give null.
	/// </summary>
	public CFashion GetFashionInfo(ushort uiID)
	{
		CFashion result;
		if (this.m_CFashionDic.TryGetValue(uiID, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("FashionId is error:" + uiID);
		return null;
	}

	/// <summary>
	/// Keyed by the (fashion number, quality) pair; returns null without logging.
	/// </summary>
	public CFashionPlus GetFashionPlusInfo(sFashionPlusID uiID)
	{
		CFashionPlus result;
		if (this.m_CFashionPlusDic.TryGetValue(uiID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// TryGetValue first; a miss falls through to the logging rule below.
	/// </summary>
	public CTaskInfo GetTaskInfo(ushort uiID)
	{
		CTaskInfo result;
		if (this.m_CTaskDic.TryGetValue(uiID, out result))
		{
			return result;
		}
        

        // ID 0 is silent, and any other unknown ID is logged.
        if (uiID != 0)
        {
            UnityEngine.Debug.LogError("没有找到任务：" + uiID);
        }
		return null;
	}

	/// <summary>
	/// The argument is matched against the keys of m_BossTowerDic, which LoadBossTowerInfo fills
	/// with each row's scene ID.
	/// </summary>
	public CBossTowerInfo GetBossTowerInfo(ushort usTowerID)
	{
		CBossTowerInfo result;
		if (this.m_BossTowerDic.TryGetValue(usTowerID, out result))
		{
			return result;
		}
		return null;
	}

	public CWingInfo GetWingInfo(ushort wingID)
	{
		CWingInfo result;
		if (this.m_WingDic.TryGetValue(wingID, out result))
		{
			return result;
		}
        // Wing ID 0 is silent, and any other unknown ID is logged.
        if (wingID != 0)
        {
            UnityEngine.Debug.LogError("羽翼没有找到：" + wingID);
        }
		return null;
	}

	/// <summary>
	/// The story must exist and must contain the step. A miss at either level gives null without
	/// logging.
	/// </summary>
	public CStory GetStroyInfo(ushort usStroyID, ushort usStepID)
	{
		CStory result;
		if (this.m_StoryDic.ContainsKey(usStroyID) && this.m_StoryDic[usStroyID].TryGetValue(usStepID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Number of steps stored for the story, or 0 when the story is unknown.
	/// </summary>
	public int GetStroyStepCount(ushort usStroyID)
	{
		if (this.m_StoryDic.ContainsKey(usStroyID))
		{
			return this.m_StoryDic[usStroyID].Values.Count;
		}
		return 0;
	}

	/// <summary>
	/// There is one entry per row of the tower table, so the row count is the total number of
	/// levels.
	/// </summary>
	public int GetBossTowerTotalLevel()
	{
		return this.m_BossTowerDic.Count;
	}

	/// <summary>
	/// level is a position in the item's list, not a searched value: level 3 returns the fourth row
	/// loaded for that item.
	/// </summary>
	public CEquipLevel GetEquipLevelInfo(ushort itemId, byte level)
	{
		if (this._equipLevelInfo.ContainsKey(itemId))
		{
			// Levels at or past the end of the list are logged and give null.
			if (this._equipLevelInfo[itemId].Count < 0 || (int)level >= this._equipLevelInfo[itemId].Count)
			{
				UnityEngine.Debug.LogError(" Count < 0 !!");
				return null;
			}
			return this._equipLevelInfo[itemId][(int)level];
		}
		else
		{
			// An item with no level list is logged with its ID.
			UnityEngine.Debug.LogError(" null !!" + itemId);
			return null;
		}
	}

	/// <summary>
	/// Returns the stored list itself, or null with an error log for an unknown item.
	/// </summary>
	public List<CEquipLevel> GetEquipList(ushort itemId)
	{
		if (this._equipLevelInfo.ContainsKey(itemId))
		{
			return this._equipLevelInfo[itemId];
		}
		UnityEngine.Debug.LogError("not find Key" + itemId);
		return null;
	}

	/// <summary>
	/// level is used as a position in the item's refine list, which holds the rows in file order.
	/// An unknown item is logged and gives null.
	/// </summary>
	public EquipRefineInfo GetEquipRefineInfo(uint itemId, byte level)
	{
		if (this._equipRefineInfo.ContainsKey(itemId))
		{
			if (this._equipRefineInfo[itemId].Count <= 0)
			{
				UnityEngine.Debug.LogError(" Count < 0 !!");
				return null;
			}
			return this._equipRefineInfo[itemId][(int)level];
		}
		else
		{
			UnityEngine.Debug.LogError(" null !!" + itemId);
			return null;
		}
	}

	/// <summary>
	/// The last row of the item's refine list is taken as the maximum, which holds when the table
	/// lists refine levels in ascending order. An item with no refine rows gives 0.
	/// </summary>
	public byte GetCurrentEquipMaxRefine(ushort itemId)
	{
		// The ushort item ID is widened to uint because LoadEquipRefineConfig keys this table by a
		// uint.
		if (this._equipRefineInfo.ContainsKey((uint)itemId))
		{
			int index = this._equipRefineInfo[(uint)itemId].Count - 1;
			return this._equipRefineInfo[(uint)itemId][index].RefineLevel;
		}
		return 0;
	}

	/// <summary>
	/// Guild level to level data from LoadGuildConfig. Unknown levels are logged and give null.
	/// </summary>
	public CGuildData GetGuildData(byte btGuildLevel)
	{
		CGuildData result;
		if (this.m_guildData.m_guildDataDic.TryGetValue(btGuildLevel, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("Not find Id" + btGuildLevel);
		return null;
	}

	public GuildSkillData GetGuildSkillData(ushort usID)
	{
		GuildSkillData result;
		if (this.m_dicGuildSkillData.TryGetValue(usID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Returns null without logging for an unknown AI type.
	/// </summary>
	public CAIData GetAIData(byte ucType)
	{
		CAIData result;
		if (this.m_AIDataDic.TryGetValue(ucType, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Returns the live dictionary itself, not a copy.
	/// </summary>
	public Dictionary<ushort, ExpeditionData> GetExpeditionData()
	{
		if (this.m_expeditionDic != null)
		{
			return this.m_expeditionDic;
		}
		return null;
	}

	/// <summary>
	/// Returns the live dictionary itself, not a copy.
	/// </summary>
	public Dictionary<ushort, CLimitLotteryAwardInfo> GetLimitLotteryReawardBoxData()
	{
		if (this.m_limitLotteryDic != null)
		{
			return this.m_limitLotteryDic;
		}
		return null;
	}

	/// <summary>
	/// Returns the live dictionary itself, not a copy.
	/// </summary>
	public Dictionary<byte, CLimitLotteryGiftInfo> GetLimitLotteryGiftData()
	{
		if (this.m_limitLotteryGiftInfoDic != null)
		{
			return this.m_limitLotteryGiftInfoDic;
		}
		return null;
	}

	/// <summary>
	/// True only when the level was registered and its flag is true; an unknown level reads as
	/// false.
	/// </summary>
	public bool GetExpeditionLevel(ushort k)
	{
		return this.m_showEnemyDic.ContainsKey(k) && this.m_showEnemyDic[k];
	}

	/// <summary>
	/// Keeps the first flag stored for a level; later calls for the same level are ignored.
	/// </summary>
	public void AddExpeditionLevel(ushort k, bool isShow)
	{
		if (!this.m_showEnemyDic.ContainsKey(k))
		{
			this.m_showEnemyDic.Add(k, isShow);
		}
	}

	/// <summary>
	/// Stores the first team given for a level, by reference; later calls for the same level are
	/// ignored.
	/// </summary>
	public void AddExpeditionTeamData(ushort k, List<CArenaMember> data)
	{
		if (!this.m_ExpeditionEnemyTreamDic.ContainsKey(k))
		{
			this.m_ExpeditionEnemyTreamDic.Add(k, data);
		}
	}

	/// <summary>
	/// Returns null when no team was stored for the level.
	/// </summary>
	public List<CArenaMember> GetExpeditionTeamData(ushort k)
	{
		if (this.m_ExpeditionEnemyTreamDic.ContainsKey(k))
		{
			return this.m_ExpeditionEnemyTreamDic[k];
		}
		return null;
	}

	/// <summary>
	/// Walks the compose chain from currentData until it finds an item whose quality is higher than
	/// the item before it, and returns that item. For example, A (quality 2) composes into B
	/// (quality 2), which composes into C (quality 3): the loop moves from A to B, sees no rise,
	/// moves to C, sees 2 &lt; 3 and returns C.
	/// </summary>
	public CItem EquipLevelStageInfo(CItem currentData)
	{
		bool flag = true;
		CItem itemInfo = null;
		CItem itemInfo2 = currentData;
		while (flag)
		{
			// Only the first compose result is followed on each step.
			itemInfo = Single<GameConfig>.Instance.GetItemInfo(itemInfo2.sComposeResult[0]);
			// When the next item is missing, the walk ends and itemInfo2 becomes that null, so a
			// chain that never rises in quality gives null.
			if (itemInfo == null)
			{
				// A compose result of 0 marks the end of a chain and is not logged; any other
				// missing ID is logged.
				if (itemInfo2.sComposeResult[0] != 0)
				{
					UnityEngine.Debug.LogError("nextLevel Item Data Error,ID " + itemInfo2.sComposeResult[0]);
				}
				flag = false;
			}
			else if (itemInfo2.btQuality < itemInfo.btQuality)
			{
				flag = false;
			}
			// Runs on both exits, which is what makes the result either the higher-quality item or
			// null.
			itemInfo2 = itemInfo;
		}
		return itemInfo2;
	}

	public GodTreeData GetGodTreeData(ushort k)
	{
		if (this.m_GodTreeDic.ContainsKey(k))
		{
			return this.m_GodTreeDic[k];
		}
		return null;
	}

	public void AddArtifactLootingData(FightChapterData data)
	{
		// The table has no chapter or level column: its rows are the levels of the first chapter
		// (page 1), numbered from 1 in the table's order.
		if (!this.m_FighChapterDic.ContainsKey(1))
		{
			this.m_FighChapterDic[1] = new Dictionary<ushort, FightChapterData>();
		}
		// The new level ID is one more than the number of levels already on the page: the first
		// call stores ID 1, the second ID 2 and the third ID 3. This matches
		// GetArtifactLootingData(1, n) for the n-th row.
		this.m_FighChapterDic[1][(ushort)(this.m_FighChapterDic[1].Count + 1)] = data;
	}

	/// <summary>
	/// Gives the number of refine-effect tiers the set has reached, judged by its weakest piece.
	/// </summary>
	public int GetAllEquipRefineLevel(CEquipData[] equip)
	{
		// A null array gives 0.
		if (equip == null)
		{
			return 0;
		}
		List<CEquipData> list = new List<CEquipData>();
		// Only the first six slots count; later entries are ignored.
		for (int i = 0; i < equip.Length; i++)
		{
			if (i >= 6)
			{
				break;
			}
            list.Add(equip[i]);
		}
		// An empty array logs and gives 0.
		if (list.Count <= 0)
		{
			UnityEngine.Debug.LogError("Count = 0");
			return 0;
		}
		// Sorts ascending by ucThroughLv, so list[0] is the piece with the lowest refine level,
		// which is the one that limits the tier.
		list.Sort(delegate(CEquipData a, CEquipData b)
		{
			if ((int)a.ucThroughLv == (int)b.ucThroughLv)
			{
				return 0;
			}
			if ((int)a.ucThroughLv < (int)b.ucThroughLv)
			{
				return -1;
			}
			return 1;
		});
		// Fewer than three configured tiers makes the whole result 0.
		if (this.m_EquipEffectList.Count < 3)
		{
			return 0;
		}
		int result = 0;
		// result ends as the 1-based position of the last threshold the weakest piece meets. For
		// example, thresholds 5, 10 and 15 with weakest level 12 give 1 after the first pass, 2
		// after the second, and stay at 2, so two tiers are active.
		for (int j = 0; j < this.m_EquipEffectList.Count; j++)
		{
			if ((int)list[0].ucThroughLv >= (int)this.m_EquipEffectList[j].RefineLevel)
			{
				result = j + 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Both the page and the level must exist; otherwise the result is null, without logging.
	/// </summary>
	public FightChapterData GetArtifactLootingData(ushort PageNumber, ushort ID)
	{
		if (this.m_FighChapterDic.ContainsKey(PageNumber) && this.m_FighChapterDic[PageNumber].ContainsKey(ID))
		{
			return this.m_FighChapterDic[PageNumber][ID];
		}
		return null;
	}

	/// <summary>
	/// Returns the page's live dictionary, or null.
	/// </summary>
	public Dictionary<ushort, FightChapterData> GetArtifactLootingDic(ushort PageNumber)
	{
		if (this.m_FighChapterDic.ContainsKey(PageNumber))
		{
			return this.m_FighChapterDic[PageNumber];
		}
		return null;
	}

	/// <summary>
	/// Reads one monster per row of the tab-separated table. Columns are read by fixed position,
	/// not by header name.
	/// </summary>
	public void LoadMonsterInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CMonsterInfo monsterInfo = new CMonsterInfo();
			monsterInfo.uiID = csvReader[0].asUInt();
			monsterInfo.usModelID = csvReader[1].asUShort();
			monsterInfo.PictureName = csvReader[2].asString();
			monsterInfo.Name = csvReader[3].asString();
			monsterInfo.btType = csvReader[4].asByte();
			// Column 8 holds hurt sounds as "key=sound|key=sound". "0" and "NULL" mean none and
			// leave HurtSoundDic at its default.
			string a = csvReader[8].asString();
			if (a != "0" && a != "NULL")
			{
				monsterInfo.HurtSoundDic = csvReader[8].asByte_UShortDic('|', '=');
			}
			monsterInfo.DeathSound = csvReader[10].asUShort();
			monsterInfo.BornSound = csvReader[9].asUShort();
			monsterInfo.usDeadParticle = csvReader[6].asUShort();
			monsterInfo.fDeadParticleLifeTime = csvReader[7].asFloat();
			// Column 5 is a flag in which only the value 1 means true.
			monsterInfo.bDeadAnimaFlag = (csvReader[5].asByte() == 1);
			monsterInfo.fScale = csvReader[17].asFloat();
			monsterInfo.usAIID = csvReader[21].asUShort();
			monsterInfo.fShadowSize = csvReader[18].asFloat();
			monsterInfo.fLimitHeight = csvReader[16].asFloat();
			monsterInfo.fFloatingTime = csvReader[14].asFloat();
			// Skill IDs are '|'-separated and are copied into skillList in table order.
			ushort[] array = csvReader[22].asUShortArray('|');
			monsterInfo.btAttribute = csvReader[23].asByte();
			monsterInfo.btLevel = csvReader[26].asByte();
			monsterInfo.elementSize = csvReader[25].asFloat();
			// Column 24 is cast to ElementType and column 25 gives that element's size.
			monsterInfo.elementType = (ElementType)csvReader[24].asByte();
			for (int i = 0; i < array.Length; i++)
			{
				monsterInfo.skillList.Add(array[i]);
			}
			// A repeated monster ID makes Add throw. The exception is caught, the ID is logged and
			// the row is dropped, so the first row with that ID stays.
			try
			{
				this.m_MonsterInfoDic.Add(monsterInfo.uiID, monsterInfo);
			}
			catch (System.Exception)
			{
				UnityEngine.Debug.Log(monsterInfo.uiID);
			}
		}
	}

	/// <summary>
	/// Builds the nested attribute group, level and attribute table from one row per group and
	/// level.
	/// </summary>
	public void LoadMonsterAttributeInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
		    Dictionary<eAttribute, float> dictionary = new Dictionary<eAttribute, float>();
            byte key = csvReader[0].asByte();
            byte key2 = csvReader[1].asByte();
            // Tries the first 36 eAttribute values and looks each one up by its enum name as the
            // column header, so the table's headers must match those names exactly.
            for (int i = 0; i < 36; i++)
			{
				eAttribute key3 = (eAttribute)i;
				if (!dictionary.ContainsKey(key3))
				{
					float num = csvReader[key3.ToString()].asFloat();
					// Zero values are left out, so an attribute missing from the result means 0.
					if (num != 0f)
					{
						dictionary.Add(key3, num);
					}
				}
			}
			// A new group gets its own level dictionary. An existing group gains the level only if
			// that level is not already present, so the first row for a group and level wins.
			if (!this.m_MonsterAttributeDic.ContainsKey(key))
			{
			    Dictionary<byte, Dictionary<eAttribute, float>> dictionary2 = new Dictionary<byte, Dictionary<eAttribute, float>>();
			    if (!dictionary2.ContainsKey(key2))
			    {
				dictionary2.Add(key2, dictionary);
			    }
			    this.m_MonsterAttributeDic.Add(key, dictionary2);
			}
		    else
		    {
		        Dictionary<byte, Dictionary<eAttribute, float>> value = this.m_MonsterAttributeDic[key];
		        if (!value.ContainsKey(key2))
		        {
		            value.Add(key2, dictionary);
		        }
		        this.m_MonsterAttributeDic[key] = value;
		    }
        }
	}

	/// <summary>
	/// Builds one CSceneData per top-level element of the scene XML and adds it keyed by ID, which
	/// throws if an ID repeats.
	/// </summary>
	public void LoadSceneDataInfo(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "SceneCfg.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CSceneData cSceneData = new CSceneData();
			cSceneData.usID = cXMLItemChild.asUShort("ID");
			cSceneData.usModelId = cXMLItemChild.asUShort("ModelID");
			// Optional attributes are read only when present; otherwise the record keeps its
			// defaults.
			if (cXMLItemChild.Exist("Type"))
			{
				cSceneData.type = cXMLItemChild.asByte("Type");
			}
			cSceneData.soundName = cXMLItemChild.asString("BGM");
			if (cXMLItemChild.Exist("Victory"))
			{
				cSceneData.bVictory = cXMLItemChild.asBool("Victory");
			}
			if (cXMLItemChild.Exist("Fall"))
			{
				// The presence of "Fall" alone sets IsFall; its value is not read.
				cSceneData.IsFall = true;
			}
			if (cXMLItemChild.Exist("StartSound"))
			{
				cSceneData.usStartSoundID = cXMLItemChild.asUShort("StartSound");
			}
			if (cXMLItemChild.Exist("DoorSound"))
			{
				cSceneData.usDoorSoundID = cXMLItemChild.asUShort("DoorSound");
			}
			if (cXMLItemChild.Exist("SignSound"))
			{
				cSceneData.usSignSoundID = cXMLItemChild.asUShort("SignSound");
			}
			if (cXMLItemChild.Exist("RoadMark"))
			{
				cSceneData.RoadMarkList = cXMLItemChild.asUShortList("RoadMark", '|');
			}
			// The model ID picks the child layout. Below 1000 the children are NPCs, with a
			// restart point and map names; otherwise they are combat areas with events and waves.
			if (cSceneData.usModelId < 1000)
			{
				cSceneData.vRstartPoint = cXMLItemChild.GetVector3("RstartPoint");
				CXMLItemChild cXMLItemChild2 = null;
				while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
				{
					CNPC cNPC = new CNPC();
					// Both ID fields come from the same "ID" attribute, once as ushort and once as
					// uint. The uint is the NPCList key that GetNpcInfo uses.
					cNPC.usRealID = cXMLItemChild2.asUShort("ID");
					cNPC.uiID = cXMLItemChild2.asUInt("ID");
					cNPC.Name = cXMLItemChild2.asString("Name");
					cNPC.usModelID = cXMLItemChild2.asUShort("ModelID");
					if (cXMLItemChild2.Exist("WeaponID"))
					{
						cNPC.usWeaponID = cXMLItemChild2.asUShort("WeaponID");
					}
					if (cXMLItemChild2.Exist("WingID"))
					{
						cNPC.usWingID = cXMLItemChild2.asUShort("WingID");
					}
					if (cXMLItemChild2.Exist("PetID"))
					{
						cNPC.usPetID = cXMLItemChild2.asUShort("PetID");
					}
					if (cXMLItemChild2.Exist("DailyTalk"))
					{
						cNPC.strDailyTalk = cXMLItemChild2.asString("DailyTalk");
					}
					if (cXMLItemChild2.Exist("Height"))
					{
						cNPC.fNameHeight = cXMLItemChild2.asFloat("Height");
					}
					if (cXMLItemChild2.Exist("UISize"))
					{
						cNPC.fCameraSize = cXMLItemChild2.asFloat("UISize");
					}
					if (cXMLItemChild2.Exist("UIHeight"))
					{
						cNPC.fCameraHeight = cXMLItemChild2.asFloat("UIHeight");
					}
					// The presence of "City" alone marks a city NPC.
					cNPC.isCity = cXMLItemChild2.Exist("City");
					cNPC.fFace = cXMLItemChild2.asFloat("Face");
					cNPC.vPos = cXMLItemChild2.GetVector3("Pos");
					cNPC.size = cXMLItemChild2.asFloat("Size");
					// Adding an NPC whose ID already exists in the scene throws.
					cSceneData.NPCList.Add(cNPC.uiID, cNPC);
				}
				// Map names are comma-separated.
				cSceneData.EctypeMapNameList = cXMLItemChild.asStringList("MapName", ',');
			}
			else
			{
				CXMLItemChild cXMLItemChild3 = null;
				while (cXMLItemChild.TryGetChild(out cXMLItemChild3))
				{
					CArea cArea = new CArea();
					if (cXMLItemChild3.Exist("Pos"))
					{
						cArea.roleBirthPos = cXMLItemChild3.GetVector3("Pos");
					}
					if (cXMLItemChild3.Exist("FriendPos"))
					{
						// FriendPos is a '|'-separated list of "x,y,z" triples. Each triple
						// becomes one Vector3, in order.
						List<string> list = cXMLItemChild3.asStringList("FriendPos", '|');
						using (List<string>.Enumerator enumerator3 = list.GetEnumerator())
						{
							while (enumerator3.MoveNext())
							{
								string current = enumerator3.Current;
								string[] array = current.Split(new char[]
								{
									','
								});
								// A triple without exactly three parts raises a UAssert and
								// returns from the whole method, so the current scene and every
								// later scene are not added.
								if (array.Length != 3)
								{
									UAssert.Assert(false, "找陈林！", new string[]
									{
										"末日决战场景，好友位置配置错误"
									});
									return;
								}
								// CXMLParamList hands out the parts in order, so the three asFloat
								// calls read x, y and z.
								CXMLParamList cXMLParamList = new CXMLParamList(array);
								Vector3 item = new Vector3
								{
									x = cXMLParamList.asFloat(),
									y = cXMLParamList.asFloat(),
									z = cXMLParamList.asFloat()
								};
								cArea.FriendPosList.Add(item);
							}
						}
					}
					if (cXMLItemChild3.Exist("Face"))
					{
						cArea.fFaceAngle = cXMLItemChild3.asFloat("Face");
					}
					if (cXMLItemChild3.Exist("Exit"))
					{
						cArea.vExitPos = cXMLItemChild3.GetVector3("Exit");
					}
					if (cXMLItemChild3.Exist("StoryEnemy"))
					{
						cArea.StoryEnemyList = cXMLItemChild3.asUShortList("StoryEnemy", '|');
					}
					CXMLItemChild cXMLItemChild4 = null;
					// Area children are dispatched by tag: "Event" elements become AreaEvents with
					// triggers, "Wave" elements become monster waves, and other tags are skipped.
					while (cXMLItemChild3.TryGetChild(out cXMLItemChild4))
					{
						if (cXMLItemChild4.Tag == "Event")
						{
							AreaEvent areaEvent = new AreaEvent();
							areaEvent.usEventID = cXMLItemChild4.asUShort("ID");
							areaEvent.usTriggerPoint = cXMLItemChild4.asUShort("TriggerPoint");
							CXMLItemChild cXMLItemChild5 = null;
							// Only "Trigger" children of an event are read.
							while (cXMLItemChild4.TryGetChild(out cXMLItemChild5))
							{
								if (cXMLItemChild5.Tag == "Trigger")
								{
									EventTrigger eventTrigger = new EventTrigger();
									if (cXMLItemChild5.Exist("TriggerID"))
									{
										eventTrigger.usTriggerID = cXMLItemChild5.asUShort("TriggerID");
									}
									// Trigger 20 expects an Item attribute, and trigger 21 expects
									// ActionSound, RoleParticle and AttributeChangeSelf. A missing
									// one is logged, and the trigger is still added with the
									// default values.
									if (eventTrigger.usTriggerID == 20)
									{
										if (cXMLItemChild5.Exist("Item"))
										{
											eventTrigger.usItemID = cXMLItemChild5.asUShort("Item");
										}
										else
										{
											UnityEngine.Debug.LogError("scenecfg.xml没有配item");
										}
									}
									else if (eventTrigger.usTriggerID == 21)
									{
										if (cXMLItemChild5.Exist("ActionSound"))
										{
											eventTrigger.usActionSound = cXMLItemChild5.asUShort("ActionSound");
										}
										else
										{
											UnityEngine.Debug.LogError("scenecfg.xml没有配ActionSound");
										}
										if (cXMLItemChild5.Exist("RoleParticle"))
										{
											// RoleParticle is a '|'-separated list of entries with
											// nine comma fields: particle type, ID, lifetime, move
											// speed, offset x, y and z, angle, and damage period,
											// in that order.
											string[] array2 = cXMLItemChild5.asString("RoleParticle").Split(new char[]
											{
												'|'
											});
											for (int i = 0; i < array2.Length; i++)
											{
												string[] array3 = array2[i].Split(new char[]
												{
													','
												});
												CSkillConfig.CSkillParticle cSkillParticle = new CSkillConfig.CSkillParticle();
												cSkillParticle.ParticleType = (eParticleType)int.Parse(array3[0]);
												cSkillParticle.usID = ushort.Parse(array3[1]);
												cSkillParticle.fLifeTime = float.Parse(array3[2]);
												cSkillParticle.fMoveSpeed = float.Parse(array3[3]);
												cSkillParticle.OffsetPos = new Vector3(float.Parse(array3[4]), float.Parse(array3[5]), float.Parse(array3[6]));
												cSkillParticle.angle = float.Parse(array3[7]);
												cSkillParticle.fDamagePeriod = float.Parse(array3[8]);
												eventTrigger.ParticalList.Add(cSkillParticle);
											}
										}
										else
										{
											UnityEngine.Debug.LogError("scenecfg.xml没有配RoleParticle");
										}
										if (cXMLItemChild5.Exist("AttributeChangeSelf"))
										{
											// AttributeChangeSelf is a '|'-separated list of
											// entries with four comma fields: attribute key,
											// value, a bool parsed with bool.Parse ("true" or
											// "false"), and lifetime. A repeated key within one
											// trigger throws on Add.
											string[] array4 = cXMLItemChild5.asString("AttributeChangeSelf").Split(new char[]
											{
												'|'
											});
											for (int j = 0; j < array4.Length; j++)
											{
												string[] array5 = array4[j].Split(new char[]
												{
													','
												});
												CSkillConfig.CAttributeChange cAttributeChange = new CSkillConfig.CAttributeChange();
												byte key = byte.Parse(array5[0]);
												cAttributeChange.fValue = float.Parse(array5[1]);
												cAttributeChange.bPercent = bool.Parse(array5[2]);
												cAttributeChange.fLifeTime = float.Parse(array5[3]);
												eventTrigger.attChangeDic.Add(key, cAttributeChange);
											}
										}
										else
										{
											UnityEngine.Debug.LogError("scenecfg.xml没有配AttributeChangeSelf");
										}
									}
									// The attributes from here on apply to every trigger type and
									// are read only when present.
									if (cXMLItemChild5.Exist("WaveID"))
									{
										eventTrigger.usWaveID = cXMLItemChild5.asUShort("WaveID");
									}
									if (cXMLItemChild5.Exist("AreaID"))
									{
										eventTrigger.usAreaID = cXMLItemChild5.asUShort("AreaID");
									}
									if (cXMLItemChild5.Exist("ActionName"))
									{
										eventTrigger.ActionName = cXMLItemChild5.asString("ActionName");
									}
									if (cXMLItemChild5.Exist("Tag"))
									{
										eventTrigger.ActionTag = cXMLItemChild5.asString("Tag");
									}
									if (cXMLItemChild5.Exist("Delay"))
									{
										eventTrigger.fDelayTime = cXMLItemChild5.asFloat("Delay");
									}
									if (cXMLItemChild5.Exist("MotionScaling"))
									{
										eventTrigger.fTimeScale = cXMLItemChild5.asFloat("MotionScaling");
									}
									if (cXMLItemChild5.Exist("VirtualPoint"))
									{
										eventTrigger.vTriggerPos = cXMLItemChild5.GetVector3("VirtualPoint");
									}
									if (cXMLItemChild5.Exist("X"))
									{
										eventTrigger.XLength = cXMLItemChild5.asFloat("X");
									}
									if (cXMLItemChild5.Exist("Z"))
									{
										eventTrigger.ZWidth = cXMLItemChild5.asFloat("Z");
									}
									if (cXMLItemChild5.Exist("StoryID"))
									{
										eventTrigger.usStoryID = cXMLItemChild5.asUShort("StoryID");
									}
									if (cXMLItemChild5.Exist("TriggerPoint"))
									{
										eventTrigger.usNextTriggerPoint = cXMLItemChild5.asUShort("TriggerPoint");
									}
									if (cXMLItemChild5.Exist("ParticleID"))
									{
										eventTrigger.usParticleID = cXMLItemChild5.asUShort("ParticleID");
									}
									if (cXMLItemChild5.Exist("MonsterType"))
									{
										eventTrigger.btMonsterType = cXMLItemChild5.asByte("MonsterType");
									}
									if (cXMLItemChild5.Exist("StarNumber"))
									{
										eventTrigger.ucStarNum = cXMLItemChild5.asByte("StarNumber");
									}
									if (cXMLItemChild5.Exist("UINumber"))
									{
										eventTrigger.ucUINum = cXMLItemChild5.asByte("UINumber");
									}
									if (cXMLItemChild5.Exist("MonsterNumber"))
									{
										eventTrigger.usMonsterNumber = cXMLItemChild5.asUShort("MonsterNumber");
									}
									if (cXMLItemChild5.Exist("TimerID"))
									{
										eventTrigger.usTimeID = cXMLItemChild5.asUShort("TimerID");
									}
									if (cXMLItemChild5.Exist("Time"))
									{
										eventTrigger.fTime = cXMLItemChild5.asFloat("Time");
									}
									if (cXMLItemChild5.Exist("fCameraTime"))
									{
										eventTrigger.fCameraTime = cXMLItemChild5.asFloat("fCameraTime");
									}
									if (cXMLItemChild5.Exist("HightOff"))
									{
										eventTrigger.HightOff = cXMLItemChild5.asFloat("HightOff");
									}
									if (cXMLItemChild5.Exist("Speed"))
									{
										eventTrigger.fSpeed = cXMLItemChild5.asFloat("Speed");
									}
									CXMLItemChild cXMLItemChild6 = null;
									// Each "Camera" child creates a new CameraSetting, so when
									// there are several Camera children the last one wins.
									while (cXMLItemChild5.TryGetChild(out cXMLItemChild6))
									{
										if (cXMLItemChild6.Tag == "Camera")
										{
											eventTrigger.CameraSetting = new CSkillConfig.CCameraSetting();
											if (cXMLItemChild6.Exist("FHeight"))
											{
												eventTrigger.CameraSetting.fHeight = cXMLItemChild6.asFloat("FHeight");
											}
											if (cXMLItemChild6.Exist("FDistance"))
											{
												eventTrigger.CameraSetting.fDistance = cXMLItemChild6.asFloat("FDistance");
											}
											if (cXMLItemChild6.Exist("FRuleAngle"))
											{
												eventTrigger.CameraSetting.fRuleAngle = cXMLItemChild6.asFloat("FRuleAngle");
											}
											if (cXMLItemChild6.Exist("FMinDistance"))
											{
												eventTrigger.CameraSetting.fMinDistance = cXMLItemChild6.asFloat("FMinDistance");
											}
											if (cXMLItemChild6.Exist("FMaxDistance"))
											{
												eventTrigger.CameraSetting.fMaxDistance = cXMLItemChild6.asFloat("FMaxDistance");
											}
											if (cXMLItemChild6.Exist("FCameraSpeed"))
											{
												eventTrigger.CameraSetting.fCameraSpeed = cXMLItemChild6.asFloat("FCameraSpeed");
											}
											if (cXMLItemChild6.Exist("FOffsetAngle"))
											{
												eventTrigger.CameraSetting.fOffsetAngle = cXMLItemChild6.asFloat("FOffsetAngle");
											}
											if (cXMLItemChild6.Exist("LookOffset"))
											{
												eventTrigger.CameraSetting.LookOffset = cXMLItemChild6.GetVector3("LookOffset");
											}
											if (cXMLItemChild6.Exist("bResetCameraPos"))
											{
												eventTrigger.CameraSetting.bResetCameraPos = cXMLItemChild6.asBool("bResetCameraPos");
											}
											if (cXMLItemChild6.Exist("LockBoss"))
											{
												eventTrigger.CameraSetting.bLockBoss = cXMLItemChild6.asBool("LockBoss");
											}
											if (cXMLItemChild6.Exist("CameraResetSpeed"))
											{
												eventTrigger.CameraSetting.fResetSpeed = cXMLItemChild6.asFloat("CameraResetSpeed");
											}
										}
									}
									areaEvent.EventTriggerList.Add(eventTrigger);
								}
							}
							cArea.EventList.Add(areaEvent);
						}
						if (cXMLItemChild4.Tag == "Wave")
						{
							CWave cWave = new CWave();
							cWave.usWaveID = cXMLItemChild4.asUShort("ID");
							CXMLItemChild cXMLItemChild7 = null;
							while (cXMLItemChild4.TryGetChild(out cXMLItemChild7))
							{
								// DelayTime falls back to 0 when absent; the monster's other
								// attributes are read unconditionally.
								CMonster cMonster = new CMonster
								{
									ID = cXMLItemChild7.asUShort("ID"),
									Pos = cXMLItemChild7.GetVector3("Pos"),
									StartShow = cXMLItemChild7.asBool("StartShow"),
									usTriggerNumber = cXMLItemChild7.asUShort("TriggerNumber"),
									fAngle = cXMLItemChild7.asFloat("Face"),
									delayTime = ((!cXMLItemChild7.Exist("DelayTime")) ? 0f : cXMLItemChild7.asFloat("DelayTime"))
								};
								cWave.MonsterList.Add(cMonster);
							}
							cArea.WaveList.Add(cWave);
						}
					}
					cSceneData.AreaList.Add(cArea);
				}
			}
			// A repeated scene ID throws here.
			this.m_SceneDataDic.Add(cSceneData.usID, cSceneData);
		}
	}

	/// <summary>
	/// Reads one hero per row. Fixed columns give the basic fields, and named columns give the
	/// attributes.
	/// </summary>
	public void LoadHeroInfo(string text)
	{
		bool flag = false;
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CHeroInfo heroInfo = new CHeroInfo();
			heroInfo.usHeroID = csvReader[0].asUShort();
			heroInfo.usActivityMax = csvReader[9].asUShort();
			heroInfo.usModleID = csvReader[1].asUShort();
			heroInfo.Name = csvReader[3].asString();
			heroInfo.btLevel = csvReader[8].asByte();
			heroInfo.fLevelUpExp = csvReader[15].asFloat();
			heroInfo.LevelUpToHero = csvReader[14].asUShort();
			// The first row whose LevelUpToHero is 0 sets GameGlobal.btHeroLevelMax to that row's
			// level; the flag stops later such rows from overwriting it.
			if (heroInfo.LevelUpToHero == 0 && !flag)
			{
				GameGlobal.btHeroLevelMax = heroInfo.btLevel;
				flag = true;
			}
			string a = csvReader[6].asString();
			// Column 6 uses the same hurt-sound format and the same "0" and "NULL" rule as the
			// monster table.
			if (a != "0" && a != "NULL")
			{
				heroInfo.HurtSoundDic = csvReader[6].asByte_UShortDic('|', '=');
			}
			heroInfo.DeathSound = csvReader[7].asUShort();
			heroInfo.usWeaponID = csvReader[5].asUShort();
			heroInfo.fHeight = csvReader[20].asFloat();
			heroInfo.fFloatingTime = csvReader[10].asFloat();
			heroInfo.btHeroType = csvReader[4].asByte();
			heroInfo.PictureName = csvReader[2].asString();
			heroInfo.fSize = csvReader[19].asFloat();
			heroInfo.NextJobStartupHeroID = csvReader[13].asUShortArray('|');
			heroInfo.ucHoleNum = csvReader[16].asByte();
			heroInfo.m_SkillArraySix = csvReader[12].asUShortList('|');
			heroInfo.m_SkillArray = csvReader[11].asUShortList('|');
			// The record is stored before the attribute loop, so the stored record gains its
			// attributes through the same reference while the loop runs.
			this.m_HeroInfoDic.Add(heroInfo.usHeroID, heroInfo);
			// Uses the same 36 named columns as LoadMonsterAttributeInfo and leaves out zero
			// values.
			for (int i = 0; i < 36; i++)
			{
				eAttribute key = (eAttribute)i;
				if (!heroInfo.AttributesMap.ContainsKey(key))
				{
					float num = csvReader[key.ToString()].asFloat();
					if (num != 0f)
					{
						heroInfo.AttributesMap.Add(key, num);
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds the chapter list. Each top-level element is a chapter, each child is a map point, and
	/// each grandchild is a scene variant of that point.
	/// </summary>
	public void LoadConfigMapInfo(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "MapInfo.xml");
		// num counts chapters from 0, so usId matches the chapter's index in m_CChapterInfos.
		ushort num = 0;
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CChapterInfo cChapterInfo = new CChapterInfo();
			cChapterInfo.usId = num;
			cChapterInfo.PictureName = cXMLItemChild.asString("PictureID");
			cChapterInfo.ElitePictureName = cXMLItemChild.asString("ElitePictureID");
			cChapterInfo.name = cXMLItemChild.asString("Name");
			cChapterInfo.uslevel = cXMLItemChild.asUShort("Level");
			cChapterInfo.usElitelevel = cXMLItemChild.asUShort("EliteLevel");
			// ChestID and EliteChestID are read twice: once here as byte-keyed dictionaries, and
			// once below as lists.
			cChapterInfo.ChestDic = cXMLItemChild.asByte_UShortDic("ChestID", ',', '=');
			cChapterInfo.eliteChestDic = cXMLItemChild.asByte_UShortDic("EliteChestID", ',', '=');
			cChapterInfo.StarTotal = cXMLItemChild.asByte("StarTotal");
			string[] array = cXMLItemChild.asString("ChestID").Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				string[] chestPair = array[i].Split(new char[]
				{
					'='
				});
				// In these chest lists the left part of each "a=b" pair is the count and the right
				// part is the item ID, the reverse of the reward lists further down.
				SItemCountInfo item = new SItemCountInfo
				{
					usCount = ushort.Parse(chestPair[0]),
					usItemId = ushort.Parse(chestPair[1])
				};
				cChapterInfo.ChestList.Add(item);
			}
			array = cXMLItemChild.asString("EliteChestID").Split(new char[]
			{
				','
			});
			for (int j = 0; j < array.Length; j++)
			{
				string[] eliteChestPair = array[j].Split(new char[]
				{
					'='
				});
				SItemCountInfo item = new SItemCountInfo
				{
					usCount = ushort.Parse(eliteChestPair[0]),
					usItemId = ushort.Parse(eliteChestPair[1])
				};
				cChapterInfo.eliteChestList.Add(item);
			}
			array = null;
			ushort num2 = 0;
			CXMLItemChild cXMLItemChild2 = null;
			int num3 = 0;
			// num4 is the number of ordinary points, StarTotal / 3 with integer division. For
			// example, StarTotal 30 gives 10, so points 1 to 10 are ordinary and point 11 onward
			// get bSpecial.
			int num4 = (int)(cChapterInfo.StarTotal / 3);
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CChapterInfo.CMapPoint cMapPoint = new CChapterInfo.CMapPoint();
				cMapPoint.usID = num2;
				num3++;
				if (num3 > num4)
				{
					cMapPoint.bSpecial = true;
				}
				string[] array2 = cXMLItemChild2.asString("Pos").Split(new char[]
				{
					'|'
				});
				// Pos holds one, two or three '|'-separated "x,y" positions: the map point itself,
				// then optional second and third positions. Any other count raises a UAssert and
				// leaves VectorPos unset.
				if (array2.Length == 1)
				{
					cMapPoint.VectorPos = cXMLItemChild2.GetVector2("Pos");
				}
				else if (array2.Length == 2)
				{
					cMapPoint.VectorPos = this.setVector2(array2[0]);
					cMapPoint.nextPos = new Vector2?(this.setVector2(array2[1]));
				}
				else if (array2.Length == 3)
				{
					cMapPoint.VectorPos = this.setVector2(array2[0]);
					cMapPoint.nextPos = new Vector2?(this.setVector2(array2[1]));
					cMapPoint.thirdPos = new Vector2?(this.setVector2(array2[2]));
				}
				else
				{
					UAssert.Assert(false, "策划", new string[]
					{
						"Pos Error" + array2.Length
					});
				}
				cMapPoint.Index = cXMLItemChild2.asInt("Index");
				cMapPoint.mapIcon = cXMLItemChild2.asString("MapIcon");
				cMapPoint.btLevel = cXMLItemChild2.asByte("Level");
				List<byte> list = cXMLItemChild2.asByteList("ConditionFlag", '|');
				// ConditionFlag must have exactly two entries, chapter then star index, to create
				// an open condition; otherwise the point has none.
				if (list.Count == 2)
				{
					cMapPoint.OpenCondition = new CChapterInfo.CMapPoint.COpenCondition();
					cMapPoint.OpenCondition.btChapterID = list[0];
					cMapPoint.OpenCondition.btStarIndex = list[1];
				}
				cMapPoint.Name = cXMLItemChild2.asString("Name");
				cMapPoint.ScenePictureID = cXMLItemChild2.asString("ScenePictureID");
				cMapPoint.SceneText = cXMLItemChild2.asString("SceneText");
				cMapPoint.sceneInfo = new Dictionary<EctypeType, CChapterInfo.CMapPoint.CScene>();
				cMapPoint.usBossModelId = cXMLItemChild2.asString("BossModel");
				if (cXMLItemChild2.Exist("BossFps"))
				{
					cMapPoint.PlaySpeed = cXMLItemChild2.asFloat("BossFps");
				}
				string[] array3 = cXMLItemChild2.asString("BossRanks").Split(new char[]
				{
					','
				});
				// BossRanks is two comma-separated integers stored as a Vector2; a single value
				// leaves Rakns unset.
				if (array3.Length > 1)
				{
					cMapPoint.Rakns = new Vector2((float)int.Parse(array3[0]), (float)int.Parse(array3[1]));
				}
				string text2 = cXMLItemChild2.asString("BossPos");
				if (!string.IsNullOrEmpty(text2))
				{
					cMapPoint.BossPos = this.setVector3(text2);
				}
				// The point is appended before its scenes are read, and listMap[num2] below refers
				// to this same point because num2 tracks its position.
				cChapterInfo.listMap.Add(cMapPoint);
				ushort num5 = 0;
				CXMLItemChild cXMLItemChild3 = null;
				while (cXMLItemChild2.TryGetChild(out cXMLItemChild3))
				{
					CChapterInfo.CMapPoint.CScene cScene = new CChapterInfo.CMapPoint.CScene();
					cScene.usID = cXMLItemChild3.asUShort("ID");
					cScene.uSceneColor = NGUIText.ParseColor(cXMLItemChild3.asString("Color"), 0);
					cScene.usActivity = cXMLItemChild3.asUShort("Activity");
					cScene.uiForce = cXMLItemChild3.asUInt("Force");
					cScene.btCount = cXMLItemChild3.asByte("Count");
					cScene.btLevel = cXMLItemChild3.asByte("Level");
					cScene.SceneType = (EctypeType)cXMLItemChild3.asByte("ElementType");
					cScene.usGiftID = cXMLItemChild3.asUShort("Call");
					List<byte> list2 = cXMLItemChild3.asByteList("ConditionFlag", '|');
					if (list2.Count == 2)
					{
						cScene.OpenCondition = new CChapterInfo.CMapPoint.COpenCondition();
						cScene.OpenCondition.btChapterID = list2[0];
						cScene.OpenCondition.btStarIndex = list2[1];
					}
					// RewardList pairs are "item=count". A pair without two parts raises a UAssert
					// while parsing continues, and only the first four rewards are kept.
					List<string> list3 = cXMLItemChild3.asStringList("RewardList", ',');
					for (int k = 0; k < list3.Count; k++)
					{
						string[] array4 = list3[k].Split(new char[]
						{
							'='
						});
						if (array4.Length != 2)
						{
							UAssert.Assert(false, "策划", new string[]
							{
								"RewardList长度不对"
							});
						}
						SItemCountInfo item2 = new SItemCountInfo
						{
							usItemId = ushort.Parse(array4[0]),
							usCount = ushort.Parse(array4[1])
						};
						if (cScene.Rewards.Count < 4)
						{
							cScene.Rewards.Add(item2);
						}
					}
					// SweepRewardList uses the same "item=count" pairs but keeps every entry.
					list3 = cXMLItemChild3.asStringList("SweepRewardList", ',');
					for (int l = 0; l < list3.Count; l++)
					{
						string[] array5 = list3[l].Split(new char[]
						{
							'='
						});
						if (array5.Length != 2)
						{
							UAssert.Assert(false, "策划", new string[]
							{
								"SweepRewardList长度不对"
							});
						}
						SItemCountInfo item3 = new SItemCountInfo
						{
							usItemId = ushort.Parse(array5[0]),
							usCount = ushort.Parse(array5[1])
						};
						cScene.SweepRewards.Add(item3);
					}
					cScene.usClientRand = cXMLItemChild3.asUShort("ClientRand");
					cScene.uiGetGold = cXMLItemChild3.asUInt("Gold");
					// A second scene variant with the same SceneType on one point logs and returns
					// from the whole load, so the current chapter and all later chapters are not
					// added.
					if (cChapterInfo.listMap[(int)num2].sceneInfo.ContainsKey(cScene.SceneType))
					{
						UnityEngine.Debug.LogError("repeat key" + cScene.SceneType);
						return;
					}
					cChapterInfo.listMap[(int)num2].sceneInfo.Add(cScene.SceneType, cScene);
					num5 += 1;
				}
				num2 += 1;
			}
			this.m_CChapterInfos.Add(cChapterInfo);
			num += 1;
		}
	}

	/// <summary>
	/// Parses "x,y"; extra parts are ignored.
	/// </summary>
	private Vector2 setVector2(string str)
	{
		string[] array = str.Split(new char[]
		{
			','
		});
		return new Vector2(float.Parse(array[0]), float.Parse(array[1]));
	}

	/// <summary>
	/// Parses "x,y,z"; extra parts are ignored.
	/// </summary>
	private Vector3 setVector3(string str)
	{
		string[] array = str.Split(new char[]
		{
			','
		});
		return new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
	}

	/// <summary>
	/// Maps gift ID to count; a repeated gift ID throws.
	/// </summary>
	public void LoadConfigGiftInfo(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "GiftInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CGiftInfo cGiftInfo = new CGiftInfo();
			cGiftInfo.usGiftID = cXMLItemChild.asUShort("ID");
			cGiftInfo.usCount = cXMLItemChild.asUShort("Count");
			this.m_CGiftInfos.Add(cGiftInfo.usGiftID, cGiftInfo);
		}
	}

	public void LoadCharacterJobInfo(string text)
	{
		// Each top-level element describes one job; position, rotation, scale and target are
		// comma-separated vectors.
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "CharacterJobInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CCharacterJobInfo cCharacterJobInfo = new CCharacterJobInfo();
			cCharacterJobInfo.usHeroID = cXMLItemChild.asUShort("HeroID");
			cCharacterJobInfo.uiModelID = cXMLItemChild.asUInt("ModleID");
			cCharacterJobInfo.PictureName = cXMLItemChild.asString("PictureID");
			cCharacterJobInfo.Name = cXMLItemChild.asString("Name");
			cCharacterJobInfo.Introduction = cXMLItemChild.asString("Introduction");
			cCharacterJobInfo.boolOpenend = cXMLItemChild.asBool("Opened");
			cCharacterJobInfo.usWeaponId = cXMLItemChild.asUShort("WeaponID");
			cCharacterJobInfo.describeImage = cXMLItemChild.asString("ImageID");
			cCharacterJobInfo.vPos = cXMLItemChild.asVector3("ModelPosition", ',');
			cCharacterJobInfo.vRot = cXMLItemChild.asVector3("ModelRotation", ',');
			cCharacterJobInfo.vScale = cXMLItemChild.asVector3("ModelScale", ',');
			cCharacterJobInfo.btIndex = cXMLItemChild.asByte("rank");
			cCharacterJobInfo.strAnimationName = cXMLItemChild.asString("ActionName");
			cCharacterJobInfo.vTargetPos = cXMLItemChild.asVector3("TargetPosition", ',');
			cCharacterJobInfo.strEffect = cXMLItemChild.asString("EffectName");
			cCharacterJobInfo.usSoundID = cXMLItemChild.asUShort("ActionSound");
			// BornSound is optional, unlike the other attributes read here.
			if (cXMLItemChild.Exist("BornSound"))
			{
				cCharacterJobInfo.usBornSoundID = cXMLItemChild.asUShort("BornSound");
			}
			this.m_CharacterJobInfoDic.Add(cCharacterJobInfo.usHeroID, cCharacterJobInfo);
		}
	}

	/// <summary>
	/// Reads one VIP shop item per row, keyed by item ID.
	/// </summary>
	public void LoadVipShopInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CVipShopItemInfo cVipShopItemInfo = new CVipShopItemInfo();
			cVipShopItemInfo.usItemId = csvReader[0].asUShort();
			cVipShopItemInfo.usItemCount = csvReader[1].asUShort();
			cVipShopItemInfo.btPriceMax = csvReader[3].asByte();
			// Column 2 is the price ladder "level=price|level=price", parsed into PriceDic keyed
			// by level.
			string a = csvReader[2].asString();
			string[] array = a.Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					'='
				});
				cVipShopItemInfo.PriceDic.Add(byte.Parse(array2[0]), uint.Parse(array2[1]));
			}
			cVipShopItemInfo.usMaxBuyNum = csvReader[4].asUShort();
			this.m_VipShopItemDic.Add(cVipShopItemInfo.usItemId, cVipShopItemInfo);
		}
	}

	/// <summary>
	/// Reads one fashion upgrade per row, keyed by (fashion number, quality).
	/// </summary>
	public void LoadFashionPlusInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CFashionPlus cFashionPlus = new CFashionPlus();
			cFashionPlus.btFashionNumber = csvReader[0].asByte();
			cFashionPlus.btQuality = csvReader[1].asByte();
			string a = csvReader[2].asString();
			string[] array = a.Split(new char[]
			{
				'|'
			});
			// Column 2 holds "type=value" pairs. The i-th pair fills index i of btAttributeType
			// and usAttribute, so those arrays must be at least as long as the number of pairs.
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					'='
				});
				cFashionPlus.btAttributeType[i] = byte.Parse(array2[0]);
				cFashionPlus.usAttribute[i] = ushort.Parse(array2[1]);
			}
			cFashionPlus.sDescribe = csvReader[3].asString();
			sFashionPlusID key = new sFashionPlusID(cFashionPlus.btFashionNumber, cFashionPlus.btQuality);
			this.m_CFashionPlusDic.Add(key, cFashionPlus);
		}
	}

	/// <summary>
	/// Resolves the fashion's suit and color type to the stored CFashionSkin, runs InitLoadData on
	/// it with the given equipment and artifact ID, and returns it. Every call for the same suit
	/// and color gets that same object.
	/// </summary>
	public CFashionSkin GetFashionSkin(ushort fashionID, CEquipData[] equipData, ushort godID)
	{
		CFashion fashionInfo = Single<GameConfig>.Instance.GetFashionInfo(fashionID);
		if (fashionInfo == null)
		{
			UnityEngine.Debug.LogError("Not find fashionId:" + fashionID);
			return null;
		}
		if (this.m_FashionSuitDic.ContainsKey(fashionInfo.usSuitId) && this.m_FashionSuitDic[fashionInfo.usSuitId].fashionSkinDic.ContainsKey(fashionInfo.btColorType))
		{
			this.m_FashionSuitDic[fashionInfo.usSuitId].fashionSkinDic[fashionInfo.btColorType].InitLoadData(equipData, godID);
			return this.m_FashionSuitDic[fashionInfo.usSuitId].fashionSkinDic[fashionInfo.btColorType];
		}
		UnityEngine.Debug.LogError("Not find fashionSuitId:" + fashionID + "," + godID);
		return null;
	}

	/// <summary>
	/// Creates the suit on first use, then lets the suit store this color's skin data.
	/// </summary>
	private void InsertFashionSuit(ushort suitID, byte index, string fashionStr, byte FashionType, string sPicName, byte btEnableHero, ushort usNeedItemID, ushort usNeedItemNum, ushort textureID, ushort itemId, byte btStyle)
	{
		if (!this.m_FashionSuitDic.ContainsKey(suitID))
		{
			this.m_FashionSuitDic.Add(suitID, new CFashionSuit());
		}
		this.m_FashionSuitDic[suitID].SetFashionSuit(index, fashionStr, FashionType, sPicName, btEnableHero, textureID, itemId, suitID, btStyle);
	}

	public CFashionSuit GetFashionSuitInfo(ushort suitID)
	{
		if (this.m_FashionSuitDic.ContainsKey(suitID))
		{
			return this.m_FashionSuitDic[suitID];
		}
		return null;
	}

	/// <summary>
	/// Reads one fashion per row. Each row also feeds the suit table through InsertFashionSuit.
	/// </summary>
	public void LoadFashionInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CFashion cFashion = new CFashion();
			cFashion.usFashionID = csvReader[0].asUShort();
			cFashion.usSuitId = csvReader[3].asUShort();
			cFashion.btColorType = csvReader[4].asByte();
			cFashion.btFashionType = csvReader[11].asByte();
			cFashion.usNeedItemID = csvReader[8].asUShort();
			cFashion.usNeedItemNum = csvReader[9].asUShort();
			cFashion.usComposeMaterial = csvReader[12].asUShort();
			cFashion.strIntroduction = csvReader[13].asString();
			cFashion.strSkinPic = csvReader[14].asString();
			cFashion.strName = csvReader[1].asString();
			string text2 = csvReader[15].asString();
			// Column 15 is "coinType=price" or "NULL". A malformed price logs and skips the whole
			// row, so that fashion is added neither to m_CFashionDic nor to its suit.
			if (text2 != "NULL")
			{
				string[] array = text2.Split(new char[]
				{
					'='
				});
				if (array.Length != 2)
				{
					UnityEngine.Debug.Log("时装表格价格配错了");
					continue;
				}
				cFashion.btCoinType = byte.Parse(array[0]);
				cFashion.uiPrice = uint.Parse(array[1]);
			}
			ushort textureID = csvReader[7].asUShort();
			string sPicName = csvReader[2].asString();
			byte btEnableHero = csvReader[10].asByte();
			byte btStyle = csvReader[16].asByte();
			text2 = csvReader[6].asString();
            this.InsertFashionSuit(cFashion.usSuitId, cFashion.btColorType, text2, cFashion.btFashionType, sPicName, btEnableHero, cFashion.usNeedItemID, cFashion.usNeedItemNum, textureID, cFashion.usFashionID, btStyle);
			text2 = csvReader[5].asString();
			// Column 5 holds "attribute=value|..." with numeric attribute IDs cast to eAttribute.
			// An empty cell leaves attrDic null.
			if (!string.IsNullOrEmpty(text2))
			{
				string[] array2 = text2.Split(new char[]
				{
					'|'
				});
				cFashion.attrDic = new Dictionary<eAttribute, float>();
				for (int i = 0; i < array2.Length; i++)
				{
					string[] array3 = array2[i].Split(new char[]
					{
						'='
					});
					cFashion.attrDic.Add((eAttribute)((int)ushort.Parse(array3[0])), float.Parse(array3[1]));
				}
			}
			this.m_CFashionDic.Add(cFashion.usFashionID, cFashion);
		}
	}

	/// <summary>
	/// Reads one next-day gift per row, keyed by task ID.
	/// </summary>
	public void LoadTomorrowGiftInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CTomorrowGift cTomorrowGift = new CTomorrowGift();
			cTomorrowGift.btTaskID = csvReader[0].asByte();
			cTomorrowGift.uiRemainTime = csvReader[2].asUInt();
			string a = csvReader[3].asString();
			// Column 3 is the reward as "item=count", and column 7 is a position as "x,y,z".
			string[] array = a.Split(new char[]
			{
				'='
			});
			cTomorrowGift.usItemID = ushort.Parse(array[0]);
			cTomorrowGift.usItemCount = ushort.Parse(array[1]);
			a = csvReader[7].asString();
			array = a.Split(new char[]
			{
				','
			});
			cTomorrowGift.Pos = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
			a = csvReader[4].asString();
			array = a.Split(new char[]
			{
				','
			});
			// Column 4 holds either a single model ID or a comma-separated list of "id|a|key"
			// triples. In the list form, each triple becomes a STomorrowFashion keyed by its third
			// field.
			if (array.Length > 1)
			{
				for (int i = 0; i < array.Length; i++)
				{
					string[] array2 = array[i].Split(new char[]
					{
						'|'
					});
					cTomorrowGift.FashionDic.Add(byte.Parse(array2[2]), new STomorrowFashion(ushort.Parse(array2[0]), byte.Parse(array2[1]), byte.Parse(array2[2])));
				}
			}
			else
			{
				cTomorrowGift.usModelID = ushort.Parse(array[0]);
			}
			cTomorrowGift.usModelID = csvReader[4].asUShort();
			cTomorrowGift.btRemainDay = csvReader[5].asByte();
			cTomorrowGift.strDes = csvReader[6].asString();
			cTomorrowGift.btOpenDay = csvReader[1].asByte();
			this.m_TomorronGiftDic.Add(cTomorrowGift.btTaskID, cTomorrowGift);
		}
	}

	/// <summary>
	/// Reads one item per row, using eCfgItem to name the column positions.
	/// </summary>
	public void LoadItemInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CItem cItem = new CItem();
			cItem.uiID = csvReader[(int)eCfgItem.ItemID].asUShort();
			cItem.PictureName = csvReader[(int)eCfgItem.PictureID].asString();
			cItem.btType = csvReader[(int)eCfgItem.Type].asByte();
			cItem.sName = csvReader[(int)eCfgItem.Name].asString();
			cItem.btQuality = csvReader[(int)eCfgItem.Quality].asByte();
			// Collapses quality into bands of ten: qualities 1 to 10 give 1, 11 to 20 give 2, and
			// 25 gives 3. Quality 0 also gives 1, because (0 - 1) / 10 truncates to 0.
			cItem.btTmpQuality = (byte)((cItem.btQuality - 1) / 10 + 1);
			cItem.btHoleNum = csvReader[(int)eCfgItem.HoleNum].asByte();
			cItem.btLevel = csvReader[(int)eCfgItem.Level].asByte();
			cItem.sIntroduction = csvReader[(int)eCfgItem.Introduction].asString();
			cItem.usSellGold = csvReader[(int)eCfgItem.SellGold].asUShort();
			cItem.usEnableHeroID = csvReader[(int)eCfgItem.EnableHeroID].asUShort();
			string text2 = csvReader[(int)eCfgItem.ModleID].asString();
			// ModleID holds "right|left" weapon model IDs. A single value sets the right weapon
			// and leaves the left at 0, and "0" or an empty cell sets neither.
			if (text2 != "0" && text2 != string.Empty)
			{
				string[] array = text2.Split(new char[]
				{
					'|'
				});
				cItem.usRWeapon = ushort.Parse(array[0]);
				if (array.Length > 1)
				{
					cItem.usLWeapon = ushort.Parse(array[1]);
				}
				else
				{
					cItem.usLWeapon = 0;
				}
			}
			cItem.GetItemMap = csvReader[(int)eCfgItem.GetItem].asUShort_UShortDic('|', '=');
			cItem.uiReduceHours = csvReader[(int)eCfgItem.ReduceHours].asUInt();
			cItem.usGetActivityValue = csvReader[(int)eCfgItem.GetActivityValue].asUInt();
			cItem.usSkillId = csvReader[(int)eCfgItem.SkillID].asUShort();
			// GetHashCode on an enum value returns its underlying integer, so this compares btType
			// with eEquip_Consume. Consume items read sell-back gold and gem here instead of
			// compose data.
			if (cItem.btType == eEquip.eEquip_Consume.GetHashCode())
			{
				if ((int)cItem.btType < GameGlobal.EquipMax)
				{
					text2 = csvReader[(int)eCfgItem.GetGold].asString();
					string[] array = text2.Split(new char[]
					{
						'|'
					});
					cItem.usGetGold = ushort.Parse(array[0]);
					// The gem part is optional: "gold" alone gives 0 gem, and "gold|gem" gives
					// both.
					cItem.usGetGem = (uint)((array.Length <= 1) ? 0 : ushort.Parse(array[1]));
				}
			}
			else
			{
				cItem.ComposeMaterialMap = csvReader[(int)eCfgItem.ComposeMaterial].asUShort_UShortDic('|', '=');
				text2 = csvReader[(int)eCfgItem.ComposeResult].asString();
				// "NULL" leaves sComposeResult null, which GetNextItemInfo treats as having no
				// next item; otherwise every '|' part becomes one result ID.
				if (text2 == "NULL")
				{
					cItem.sComposeResult = null;
				}
				else
				{
					string[] array = text2.Split(new char[]
					{
						'|'
					});
					cItem.sComposeResult = new List<ushort>();
					for (int i = 0; i < array.Length; i++)
					{
						if (array[i] != null)
						{
							cItem.sComposeResult.Add(ushort.Parse(array[i]));
						}
					}
				}
				text2 = null;
				cItem.usComposeGold = csvReader[(int)eCfgItem.ComposeGold].asUInt();
				cItem.usComposeGem = csvReader[(int)eCfgItem.ComposeGem].asUInt();
				cItem.btComposeLevel = csvReader[(int)eCfgItem.ComposeLevel].asByte();
			}
			cItem.btFuncType = csvReader[(int)eCfgItem.FuncType].asByte();
			cItem.btSaveType = csvReader[(int)eCfgItem.SaveType].asByte();
			// A repeated item ID throws here.
			this.m_CItemDic.Add(cItem.uiID, cItem);
		}
	}

	/// <summary>
	/// The first element holds first names and the second holds last names. When GameGlobal.lc is
	/// EN, the third and fourth elements replace both lists.
	/// </summary>
	public CNameGenerate LoadNameGenerateInfo(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "NameGenerateInfo.xml");
		this.cname_generate = new CNameGenerate();
		CXMLItemChild cXMLItemChild = null;
		if (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.cname_generate.ListFirstNames = cXMLItemChild.asStringList("Letters", ',');
			if (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
			{
				this.cname_generate.ListLastNames = cXMLItemChild.asStringList("Letters", ',');
			}
			if (GameGlobal.lc == LanguageCode.EN)
			{
				if (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
				{
					this.cname_generate.ListFirstNames = cXMLItemChild.asStringList("Letters", ',');
				}
				if (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
				{
					this.cname_generate.ListLastNames = cXMLItemChild.asStringList("Letters", ',');
				}
			}
		}
		return this.cname_generate;
	}

	public CLoadingTips GetLoadingTipsInfo(uint uiTipID)
	{
		CLoadingTips result;
		if (this.m_CLoadingTips.TryGetValue(uiTipID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Picks an int in [0, Count) and uses it as a tip ID: with 5 tips, IDs 0 to 4 are drawn. With
	/// no tips, Range(0, 0) returns 0 and the lookup gives null.
	/// </summary>
	public CLoadingTips GetLoadingTipsInfoRandom()
	{
		int count = this.m_CLoadingTips.Count;
		uint uiTipID = (uint)UnityEngine.Random.Range(0, count);
		return this.GetLoadingTipsInfo(uiTipID);
	}

	/// <summary>
	/// The tip ID is read as a ushort and stored under a uint key; a repeated ID throws.
	/// </summary>
	public void LoadLoadingTips(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "LoadingTips.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CLoadingTips cLoadingTips = new CLoadingTips();
			cLoadingTips.uiTipID = cXMLItemChild.asUShort("TipID");
			cLoadingTips.Text = cXMLItemChild.asString("Text");
			cLoadingTips.Pic = cXMLItemChild.asString("Pic");
			this.m_CLoadingTips.Add(cLoadingTips.uiTipID, cLoadingTips);
		}
	}

	/// <summary>
	/// Reads one task per row. Rewards, completion parameters and display fields come from fixed
	/// columns.
	/// </summary>
	public void LoadTaskInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CTaskInfo cTaskInfo = new CTaskInfo();
			cTaskInfo.usID = csvReader[0].asUShort();
			cTaskInfo.strName = csvReader[3].asString();
			cTaskInfo.strDes = csvReader[4].asString();
			cTaskInfo.btTaskType = csvReader[2].asByte();
			cTaskInfo.uiGold = csvReader[5].asUInt();
			cTaskInfo.uiGem = csvReader[6].asUInt();
			cTaskInfo.uiExp = csvReader[7].asUInt();
			cTaskInfo.Param1 = csvReader[10].asUInt();
			cTaskInfo.Param2 = csvReader[11].asUInt();
			cTaskInfo.usCompleteType = csvReader[9].asUShort();
			string a = csvReader[12].asString();
			// "0", an empty cell and "NULL" mean no UI to open (0); anything else must parse as a
			// byte.
			cTaskInfo.btOpenUI = ((a == "0" || a == string.Empty || a == "NULL") ? (byte)0 : byte.Parse(a));
			// Column 8 holds item rewards as "item=count|...".
			cTaskInfo.ItemDic = csvReader[8].asUShort_UShortDic('|', '=');
			cTaskInfo.usActive = csvReader[13].asUShort();
			cTaskInfo.usSort = csvReader[17].asUShort();
			cTaskInfo.strIconName = csvReader[16].asString();
			// Picks the list background by task type: chain tasks get task_bg0, daily task_bg1,
			// weekly task_bg2 and monthly task_bg3. Other types keep the record's default
			// strBGName.
			eTaskType btTaskType = (eTaskType)cTaskInfo.btTaskType;
			if (btTaskType != eTaskType.eTT_ChainTask)
			{
				if (btTaskType != eTaskType.eTT_DailyTask)
				{
					if (btTaskType != eTaskType.eTT_WeeklyTask)
					{
						if (btTaskType == eTaskType.eTT_MonthlyTask)
						{
							cTaskInfo.strBGName = "task_bg3";
						}
					}
					else
					{
						cTaskInfo.strBGName = "task_bg2";
					}
				}
				else
				{
					cTaskInfo.strBGName = "task_bg1";
				}
			}
			else
			{
				cTaskInfo.strBGName = "task_bg0";
			}
			if (this.m_CTaskDic.ContainsKey(cTaskInfo.usID))
			{
				UnityEngine.Debug.LogError("task表id重复：" + cTaskInfo.usID);
			}
			else
			{
				this.m_CTaskDic.Add(cTaskInfo.usID, cTaskInfo);
			}
		}
	}

	/// <summary>
	/// Column 1 is "item=count|item=count", and each row becomes one reward set.
	/// </summary>
	public void LoadClientRandInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			SRandReward sRandReward = new SRandReward();
			sRandReward.ID = csvReader[0].asUShort();
			string[] array = csvReader[1].asString().Split(new char[]
			{
				'|'
			});
			sRandReward.RandRewardList = new List<SItemCountInfo>();
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					'='
				});
				SItemCountInfo item = new SItemCountInfo
				{
					usItemId = ushort.Parse(array2[0]),
					usCount = ushort.Parse(array2[1])
				};
				sRandReward.RandRewardList.Add(item);
			}
			// Only the first rows are stored, up to four entries.
			if (this.m_RandRewardDic.Count < 4)
			{
				this.m_RandRewardDic.Add(sRandReward.ID, sRandReward);
			}
		}
	}

	/// <summary>
	/// The XML nests shop, package and slot. Each slot becomes a CShopItem that copies its shop's
	/// SingleSale and TenSale.
	/// </summary>
	public void LoadShopItemInfo(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "ShopItem.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CShopItemInfo cShopItemInfo = new CShopItemInfo();
			cShopItemInfo.btShopId = cXMLItemChild.asByte("Type");
			cShopItemInfo.SingleSale = cXMLItemChild.asFloat("SingleSale");
			cShopItemInfo.TenSale = cXMLItemChild.asFloat("TenSale");
			cShopItemInfo.btVipDemand = cXMLItemChild.asByte("VIPDemand");
			cShopItemInfo.packageDic = new Dictionary<ushort, CShopItemInfo.package>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CShopItemInfo.package packageData = new CShopItemInfo.package();
				packageData.btPackageID = cXMLItemChild2.asByte("ID");
				packageData.packageItemDic = new Dictionary<ushort, CShopItemInfo.package.packageItem>();
				CXMLItemChild cXMLItemChild3 = null;
				while (cXMLItemChild2.TryGetChild(out cXMLItemChild3))
				{
					CShopItem cShopItem = new CShopItem();
					cShopItem.shopDic = new Dictionary<ushort, CShopItem.shopType>();
					cShopItem.SingleSale = cShopItemInfo.SingleSale;
					cShopItem.TenSale = cShopItemInfo.TenSale;
					CShopItemInfo.package.packageItem packageItemData = new CShopItemInfo.package.packageItem();
					cShopItem.btPackageID = packageData.btPackageID;
					// Each '|' entry in a slot's ID attribute is "itemId,count,coinType,price" and
					// is keyed in shopDic by item ID.
					List<string> list = cXMLItemChild3.asStringList("ID", '|');
					for (int i = 0; i < list.Count; i++)
					{
						string[] array = list[i].Split(new char[]
						{
							','
						});
						CShopItem.shopType item = new CShopItem.shopType
						{
							usItemId = ushort.Parse(array[0]),
							coinType = (CAccountData.eCoinType)int.Parse(array[2]),
							price = uint.Parse(array[3]),
							count = ushort.Parse(array[1])
						};
						cShopItem.shopDic.Add(item.usItemId, item);
					}
					packageItemData.btVipDemand = cXMLItemChild3.asByte("VIPDemand");
                    packageItemData.btIndex = cXMLItemChild3.asByte("Index");
                    cShopItem.btIndex = packageItemData.btIndex;
					cShopItem.btVipDemand = packageItemData.btVipDemand;
					// A repeated slot index within one package throws here.
					packageData.packageItemDic.Add((ushort)packageItemData.btIndex, packageItemData);
					SShopKey sShopKey = new SShopKey();
					sShopKey.btIndex = packageItemData.btIndex;
					sShopKey.btShopID = cShopItemInfo.btShopId;
					sShopKey.btPackageID = packageData.btPackageID;
					// The flat m_ShopItemDic keeps the first slot for a repeated key, while the
					// package tree above has already taken this one.
					if (!this.m_ShopItemDic.ContainsKey(sShopKey))
					{
						this.m_ShopItemDic.Add(sShopKey, cShopItem);
					}
				}
				cShopItemInfo.packageDic.Add((ushort)packageData.btPackageID, packageData);
			}
			this.m_ShopItemInfoDic.Add(cShopItemInfo.btShopId, cShopItemInfo);
		}
	}

	/// <summary>
	/// Reads one tower per row and indexes it both by scene ID and by layer.
	/// </summary>
	public void LoadBossTowerInfo(string text)
	{
		string text2 = string.Empty;
		string text3 = string.Empty;
		string[] array = null;
		string[] array2 = null;
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CBossTowerInfo cBossTowerInfo = new CBossTowerInfo();
			cBossTowerInfo.btLayerID = csvReader[1].asByte();
			cBossTowerInfo.usLevelBox = csvReader[14].asUShort();
			cBossTowerInfo.btTowerID = csvReader[2].asByte();
			cBossTowerInfo.eBossType = (CBossTowerInfo.eBossTowerType)csvReader[3].asByte();
			cBossTowerInfo.usSceneID = csvReader[0].asUShort();
			cBossTowerInfo.uiFighterValue = csvReader[12].asUInt();
			cBossTowerInfo.btPlayCount = csvReader[13].asByte();
			cBossTowerInfo.BossDepict = csvReader[10].asString();
			cBossTowerInfo.uiGold = csvReader[5].asUInt();
			cBossTowerInfo.uiExp = csvReader[4].asUInt();
			cBossTowerInfo.strName = csvReader[16].asString();
			// Column 15 lists element types as numbers, which are converted to ElementType.
			List<ushort> list = csvReader[15].asUShortList('|');
			cBossTowerInfo.LimitDic = csvReader[17].asByte_UShortDic('|', '=');
			cBossTowerInfo.SceneTypeList = new List<ElementType>(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				cBossTowerInfo.SceneTypeList.Add((ElementType)list[i]);
			}
			// Columns 6 and 9 hold "item=count|..." for clear rewards and sweep rewards.
			text2 = csvReader[6].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			for (int j = 0; j < array.Length; j++)
			{
				string[] array3 = array[j].Split(new char[]
				{
					'='
				});
				SItemCountInfo item = new SItemCountInfo
				{
					usItemId = ushort.Parse(array3[0]),
					usCount = ushort.Parse(array3[1])
				};
				cBossTowerInfo.RewardArray.Add(item);
				Array.Clear(array3, 0, array3.Length);
			}
			Array.Clear(array, 0, array.Length);
			cBossTowerInfo.sweepExp = csvReader[7].asUShort();
			cBossTowerInfo.sweepGold = csvReader[8].asUShort();
			text3 = csvReader[9].asString();
			array2 = text3.Split(new char[]
			{
				'|'
			});
			for (int k = 0; k < array2.Length; k++)
			{
				string[] array4 = array2[k].Split(new char[]
				{
					'='
				});
				SItemCountInfo item2 = new SItemCountInfo
				{
					usItemId = ushort.Parse(array4[0]),
					usCount = ushort.Parse(array4[1])
				};
				cBossTowerInfo.SweepRewardArray.Add(item2);
				Array.Clear(array4, 0, array4.Length);
			}
			Array.Clear(array2, 0, array2.Length);
			array = null;
			text2 = null;
			array2 = null;
			text3 = null;
			cBossTowerInfo.TowerPicture = csvReader[11].asString();
			// Each row overwrites CAccountData.m_usTowerCount, so after loading it holds the last
			// row's play count.
			Single<CAccountData>.Instance.m_usTowerCount = cBossTowerInfo.btPlayCount;
			// Keyed by scene ID, which throws if a scene repeats. The layer index below groups the
			// same objects.
			this.m_BossTowerDic.Add(cBossTowerInfo.usSceneID, cBossTowerInfo);
			if (!this.m_BossTowerDicByLayer.ContainsKey((ushort)cBossTowerInfo.btLayerID))
			{
				List<CBossTowerInfo> list2 = new List<CBossTowerInfo>();
				list2.Add(cBossTowerInfo);
				this.m_BossTowerDicByLayer.Add((ushort)cBossTowerInfo.btLayerID, list2);
			}
			else
			{
				if (this.m_BossTowerDicByLayer[(ushort)cBossTowerInfo.btLayerID] == null)
				{
					UAssert.Assert(false, "策划", new string[]
					{
						"List is no:" + this.m_BossTowerDicByLayer[(ushort)cBossTowerInfo.btLayerID]
					});
				}
				this.m_BossTowerDicByLayer[(ushort)cBossTowerInfo.btLayerID].Add(cBossTowerInfo);
			}
		}
	}

	/// <summary>
	/// Searches each icon group's IconDic for the UI state and returns the unlock level of the
	/// first match, or 999 when no group has it.
	/// </summary>
	public ushort GetLockLevel(ushort uiState)
	{
		foreach (KeyValuePair<byte, CIconInfo> current in this.m_IconInfoDic)
		{
			CIconInfo value = current.Value;
			if (value.IconDic.ContainsKey(uiState))
			{
				return value.IconDic[uiState].Level;
			}
		}
		return 999;
	}

	/// <summary>
	/// Same search as GetLockLevel, returning the whole rule. A missing state 0 is silent, and
	/// other missing states are logged.
	/// </summary>
	public CLevelLock GetLevelLockInfo(ushort uiState)
	{
		foreach (KeyValuePair<byte, CIconInfo> current in this.m_IconInfoDic)
		{
			CIconInfo value = current.Value;
			if (value.IconDic.ContainsKey(uiState))
			{
				return value.IconDic[uiState];
			}
		}
        if (uiState != 0)
        {
            UnityEngine.Debug.LogError("没找到功能按钮" + uiState);
        }
		
		return null;
	}

	/// <summary>
	/// Builds a Director and a ChangerCardBack wrapped around a new Back, and hands the builder and
	/// the callback to Director.ItemCount.
	/// </summary>
	public void TipsContractCard(Action action)
	{
		Director director = new Director();
		BackBase buider = new ChangerCardBack(new Back());
		director.ItemCount(buider, action);
	}

	/// <summary>
	/// Reads one material source entry per row, keyed by item ID.
	/// </summary>
	internal void LoadMaterialOrigin(string text)
	{
		string text2 = string.Empty;
		string text3 = string.Empty;
		string text4 = string.Empty;
		string text5 = string.Empty;
		string[] array = null;
		string[] array2 = null;
		string[] array3 = null;
		string[] array4 = null;
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			SMaterialOrigin sMaterialOrigin = new SMaterialOrigin();
			sMaterialOrigin.nameList = new List<string>();
			sMaterialOrigin.UIList = new List<byte>();
			sMaterialOrigin.mapList = new List<Vector2>();
			sMaterialOrigin.picNameList = new List<string>();
			sMaterialOrigin.usItemID = csvReader[0].asUShort();
			text2 = csvReader[5].asString();
			// Column 5 holds comma-separated groups of three '|'-separated numbers, or "NULL". A
			// group of another size is logged and still stored as parsed.
			if (text2 != "NULL")
			{
				sMaterialOrigin.ShopTypeList = new List<List<ushort>>();
				array = text2.Split(new char[]
				{
					','
				});
				for (int i = 0; i < array.Length; i++)
				{
					array2 = array[i].Split(new char[]
					{
						'|'
					});
					if (array2.Length != 3)
					{
						UnityEngine.Debug.LogError("材料产地表格错误");
					}
					List<ushort> item = new List<ushort>();
					for (int j = 0; j < array2.Length; j++)
					{
						item.Add(ushort.Parse(array2[j]));
					}
					sMaterialOrigin.ShopTypeList.Add(item);
				}
			}
			// Columns 1, 2 and 4 are comma lists of names, UI bytes and picture names, stored in
			// order.
			text2 = csvReader[1].asString();
			array = text2.Split(new char[]
			{
				','
			});
			for (int k = 0; k < array.Length; k++)
			{
				sMaterialOrigin.nameList.Add(array[k]);
			}
			text3 = csvReader[2].asString();
			array2 = text3.Split(new char[]
			{
				','
			});
			for (int l = 0; l < array2.Length; l++)
			{
				sMaterialOrigin.UIList.Add(byte.Parse(array2[l]));
			}
			// Column 3 holds map points as "x|y,x|y", or "NULL" for none.
			text4 = csvReader[3].asString();
			if (text4 != "NULL")
			{
				array3 = text4.Split(new char[]
				{
					','
				});
				for (int m = 0; m < array3.Length; m++)
				{
					string[] array5 = array3[m].Split(new char[]
					{
						'|'
					});
					sMaterialOrigin.mapList.Add(new Vector2(float.Parse(array5[0]), float.Parse(array5[1])));
					Array.Clear(array5, 0, array5.Length);
				}
			}
			text5 = csvReader[4].asString();
			array4 = text5.Split(new char[]
			{
				','
			});
			for (int n = 0; n < array4.Length; n++)
			{
				sMaterialOrigin.picNameList.Add(array4[n]);
			}
			this.m_MaterialOriginDic.Add(sMaterialOrigin.usItemID, sMaterialOrigin);
		}
	}

	/// <summary>
	/// Reads one pet map per row, keyed by map ID.
	/// </summary>
	internal void LoadSpiritWorldInfo(string text)
	{
		string text2 = string.Empty;
		string text3 = string.Empty;
		string[] array = null;
		string[] array2 = null;
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			SPetMap sPetMap = new SPetMap();
			sPetMap.usID = csvReader[0].asUShort();
			sPetMap.usSceneID = csvReader[1].asUShort();
			text2 = csvReader[2].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			// Column 2 holds the map position as "x|y".
			sPetMap.v2Pos = new Vector2(float.Parse(array[0]), float.Parse(array[1]));
			sPetMap.mapIcon = csvReader[3].asString();
			sPetMap.usNeedLevel = csvReader[4].asUShort();
			sPetMap.uiNeedBattle = csvReader[5].asUInt();
			sPetMap.usNeedPhysical = csvReader[6].asUShort();
			sPetMap.usGiftID = csvReader[10].asUShort();
			List<ushort> list = csvReader[11].asUShortList('|');
			sPetMap.bShow = (csvReader[12].asByte() == 1);
			sPetMap.buyCountType = (eBuyCountType)csvReader[13].asUShort();
			sPetMap.SceneTypeList = new List<ElementType>(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				sPetMap.SceneTypeList.Add((ElementType)list[i]);
			}
			// Column 7 holds rewards as "item=count|...".
			text3 = csvReader[7].asString();
			array2 = text3.Split(new char[]
			{
				'|'
			});
			sPetMap.usRewardIDList = new List<SItemCountInfo>(array2.Length);
			for (int j = 0; j < array2.Length; j++)
			{
				string[] array3 = array2[j].Split(new char[]
				{
					'='
				});
				SItemCountInfo item = new SItemCountInfo
				{
					usItemId = ushort.Parse(array3[0]),
					usCount = ushort.Parse(array3[1])
				};
				sPetMap.usRewardIDList.Add(item);
			}
			sPetMap.usPlayCount = csvReader[8].asUShort();
			sPetMap.desc = csvReader[9].asString();
			this.m_SPetMapDic.Add(sPetMap.usID, sPetMap);
		}
	}

	/// <summary>
	/// Maps VIP level to its row; a repeated level throws.
	/// </summary>
	internal void LoadVipInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			SVIP svip = new SVIP();
			svip.btVIPLevel = csvReader[0].asByte();
			svip.text = csvReader[4].asString();
			svip.uiVipLevelUp = csvReader[2].asUInt();
			this.m_vipMap.Add(svip.btVIPLevel, svip);
		}
	}

	/// <summary>
	/// Column 1 is "hero=name,hero=name", stored per suit ID.
	/// </summary>
	internal void LoadSuitInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			string text2 = string.Empty;
			string[] array = null;
			SSuit sSuit = new SSuit();
			sSuit.suitHeroName = new Dictionary<byte, string>();
			text2 = csvReader[1].asString();
			array = text2.Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					'='
				});
				sSuit.suitHeroName.Add(byte.Parse(array2[0]), array2[1].ToString());
				Array.Clear(array2, 0, array2.Length);
			}
			sSuit.suitID = csvReader[0].asUShort();
			this.m_suitMap.Add(sSuit.suitID, sSuit.suitHeroName);
		}
	}

	/// <summary>
	/// Keeps only the pay rows that belong to the current channel configuration.
	/// </summary>
	internal void LoadPayInfo(string text)
	{
		bool flag = false;
		CConfig curConfig = Single<FenleVexConfig>.Instance.GetCurConfig();
		// Without a channel configuration it shows a message window and returns, leaving m_payList
		// unchanged.
		if (curConfig == null)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			MessageWindow.Instance.PopupMessage(Language.Get("READ_CHANNEL_ERROR"));
			return;
		}
		List<SPay> list = new List<SPay>();
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			SPay item = default(SPay);
			item.ID = csvReader[0].asInt();
			item.usChannelID = csvReader[2].asUShort();
			item.btPayLevel = csvReader[1].asByte();
			item.MoneyCost = csvReader[3].asUInt();
			item.DiamondGet = csvReader[4].asUShort();
			item.DiamondGift = csvReader[5].asUShort();
			item.uiRemainTime = csvReader[7].asUInt();
			item.pictureID = csvReader[8].asString();
			// A row is a monthly card when it has a remaining time and a picture other than
			// "NULL".
			item.MonthlyCard = (item.uiRemainTime != 0u && item.pictureID != "NULL");
			item.title = csvReader[9].asString();
			item.text = csvReader[10].asString();
			item.Text1stTime = csvReader[11].asString();
			if (item.usChannelID == curConfig.m_iId)
			{
				flag = true;
			}
			list.Add(item);
		}
		// If any row names the current channel ID, those rows are kept; otherwise the rows for
		// channel 2 are used. For example, current channel 7 with no rows for 7 keeps the channel
		// 2 rows.
		if (flag)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].usChannelID == curConfig.m_iId)
				{
					this.m_payList.Add(list[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < list.Count; j++)
			{
				if (list[j].usChannelID == 2)
				{
					this.m_payList.Add(list[j]);
				}
			}
		}
	}

	/// <summary>
	/// Linear scan for the pay level. An unknown level logs and returns default(SPay), whose fields
	/// are all zero or null.
	/// </summary>
	public SPay GetPayInfo(byte payLevel)
	{
		for (int i = 0; i < this.m_payList.Count; i++)
		{
			SPay result = this.m_payList[i];
			if ((int)result.btPayLevel == (int)payLevel)
			{
				return result;
			}
		}
		UnityEngine.Debug.LogError("充值档位没有找到：" + payLevel);
		return default(SPay);
	}

	/// <summary>
	/// Each of the six gold and experience columns holds up to two '|'-separated floats, stored in
	/// a two-slot array; a single value leaves the second slot at 0.
	/// </summary>
	internal void LoadFamInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			SFam item = default(SFam);
			item.usGoldOne = new float[2];
			item.usGoldFour = new float[2];
			item.usGoldEight = new float[2];
			item.usExpOne = new float[2];
			item.usExpFour = new float[2];
			item.usExpEight = new float[2];
			item.btNumber = csvReader[0].asByte();
			item.usSceneID = csvReader[1].asUShort();
			item.btGrade = csvReader[2].asByte();
			item.btVip = csvReader[3].asByte();
			string text2 = csvReader[4].asString();
			string[] array = text2.Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array.Length; i++)
			{
				item.usGoldOne[i] = float.Parse(array[i]);
			}
			text2 = csvReader[5].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			for (int j = 0; j < array.Length; j++)
			{
				item.usGoldFour[j] = float.Parse(array[j]);
			}
			text2 = csvReader[6].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			for (int k = 0; k < array.Length; k++)
			{
				item.usGoldEight[k] = float.Parse(array[k]);
			}
			text2 = csvReader[7].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			for (int l = 0; l < array.Length; l++)
			{
				item.usExpOne[l] = float.Parse(array[l]);
			}
			text2 = csvReader[8].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			for (int m = 0; m < array.Length; m++)
			{
				item.usExpFour[m] = float.Parse(array[m]);
			}
			text2 = csvReader[9].asString();
			array = text2.Split(new char[]
			{
				'|'
			});
			for (int n = 0; n < array.Length; n++)
			{
				item.usExpEight[n] = float.Parse(array[n]);
			}
			item.usReward = csvReader[10].asByte_UShortDic('|', '=');
			item.usPillID = csvReader[11].asUShort();
			this.m_famList.Add(item);
		}
	}

	/// <summary>
	/// Each top-level element is one portal, and its children are the portal's difficulty levels.
	/// </summary>
	internal void LoadDarkPortalInfo(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "DarkDoorinfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			SDarkPortal sDarkPortal = default(SDarkPortal);
			sDarkPortal.pictureId = cXMLItemChild.asString("PictureId");
			sDarkPortal.btSceneType = cXMLItemChild.asByte("type");
			sDarkPortal.title = cXMLItemChild.asString("Name");
			sDarkPortal.text = cXMLItemChild.asString("SceneText");
			sDarkPortal.btLevel = cXMLItemChild.asByte("Level");
			sDarkPortal.ScenePayerCount = cXMLItemChild.asByte("Count");
			sDarkPortal.DarkPortalDiffuseList = new List<sDiffuse>();
			sDarkPortal.OpenDaysList = new List<byte>();
			// OpenDays is a '|' list of bytes.
			sDarkPortal.OpenDaysList = cXMLItemChild.asByteList("OpenDays", '|');
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				sDiffuse item = default(sDiffuse);
				item.usSceneId = cXMLItemChild2.asUShort("ID");
				item.diffuseText = cXMLItemChild2.asString("Difficulty");
				item.iconName = cXMLItemChild2.asString("PictureId");
				item.SceneEnergyVal = cXMLItemChild2.asUShort("Activity");
				item.SceneCombatVal = cXMLItemChild2.asUInt("Force");
				item.diffuseLevel = cXMLItemChild2.asByte("Level");
				item.Rewards = cXMLItemChild2.asUShortList("ItemMap", '|');
				List<byte> list = cXMLItemChild2.asByteList("ElementType", '|');
				item.SceneTypeList = new List<ElementType>(list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					item.SceneTypeList.Add((ElementType)list[i]);
				}
				sDarkPortal.DarkPortalDiffuseList.Add(item);
			}
			this.m_DarkPortalList.Add(sDarkPortal);
		}
	}

	/// <summary>
	/// Each top-level element is one buy-count type, and its children map VIP level to count and
	/// '|'-separated gem costs.
	/// </summary>
	internal void LoadBuyCount(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "BuyCount.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			SBuyCount sBuyCount = default(SBuyCount);
			sBuyCount.btType = cXMLItemChild.asByte("Type");
			sBuyCount.coinType = (CAccountData.eCoinType)cXMLItemChild.asByte("CoinType");
			sBuyCount.vipCountList = new Dictionary<byte, SBuyCount.sVipCount>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				SBuyCount.sVipCount item = default(SBuyCount.sVipCount);
				item.btLevel = cXMLItemChild2.asByte("Level");
				item.btCount = cXMLItemChild2.asByte("Count");
				item.costGemList = cXMLItemChild2.asUShortList("CostGem", '|');
				sBuyCount.vipCountList.Add(item.btLevel, item);
			}
			this.m_buyCountList.Add(sBuyCount.btType, sBuyCount);
		}
	}

	/// <summary>
	/// Each top-level element is one icon group with its layout, and its children are the unlock
	/// rules of that group's buttons.
	/// </summary>
	public void LoadLevelLock(string text)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(text, "LevelLock.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CIconInfo cIconInfo = new CIconInfo();
			cIconInfo.btLineNum = cXMLItemChild.asByte("LineNum");
			if (cXMLItemChild.Exist("id"))
			{
				cIconInfo.btId = cXMLItemChild.asByte("id");
			}
			// Pos is a '|'-separated list of integer triples "x,y,z", one Vector3 per entry.
			// StartAngle, Offset and Radius are parallel '|' lists.
			string text2 = cXMLItemChild.asString("Pos");
			string[] array = text2.Split(new char[]
			{
				'|'
			});
			cIconInfo.Pos = new Vector3[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					','
				});
				cIconInfo.Pos[i] = new Vector3((float)int.Parse(array2[0]), (float)int.Parse(array2[1]), (float)int.Parse(array2[2]));
			}
			text2 = cXMLItemChild.asString("StartAngle");
			array = text2.Split(new char[]
			{
				'|'
			});
			cIconInfo.iStartAngle = new int[array.Length];
			for (int j = 0; j < array.Length; j++)
			{
				cIconInfo.iStartAngle[j] = int.Parse(array[j]);
			}
			text2 = cXMLItemChild.asString("Offset");
			array = text2.Split(new char[]
			{
				'|'
			});
			cIconInfo.fOffset = new float[array.Length];
			for (int k = 0; k < array.Length; k++)
			{
				cIconInfo.fOffset[k] = float.Parse(array[k]);
			}
			text2 = cXMLItemChild.asString("Radius");
			array = text2.Split(new char[]
			{
				'|'
			});
			cIconInfo.fRadius = new float[array.Length];
			for (int l = 0; l < array.Length; l++)
			{
				cIconInfo.fRadius[l] = float.Parse(array[l]);
			}
			cIconInfo.fMoveTime = cXMLItemChild.asFloat("MoveTime");
			cIconInfo.fIntervalTime = cXMLItemChild.asFloat("IntervalTime");
			if (cXMLItemChild.Exist("Icon"))
			{
				cIconInfo.strIcon = cXMLItemChild.asString("Icon");
			}
			if (cXMLItemChild.Exist("IconOpenRotate"))
			{
				text2 = cXMLItemChild.asString("IconOpenRotate");
				array = text2.Split(new char[]
				{
					','
				});
				cIconInfo.OpenRotation = new Vector3((float)int.Parse(array[0]), (float)int.Parse(array[1]), (float)int.Parse(array[2]));
			}
			if (cXMLItemChild.Exist("IconCloseRotate"))
			{
				text2 = cXMLItemChild.asString("IconCloseRotate");
				array = text2.Split(new char[]
				{
					','
				});
				cIconInfo.CloseRotation = new Vector3((float)int.Parse(array[0]), (float)int.Parse(array[1]), (float)int.Parse(array[2]));
			}
			if (cXMLItemChild.Exist("parent"))
			{
				cIconInfo.strParent = cXMLItemChild.asString("parent");
			}
			// The prefab names are kept as a '|'-split array.
			text2 = cXMLItemChild.asString("prefab");
			cIconInfo.strPrefabArr = text2.Split(new char[]
			{
				'|'
			});
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CLevelLock cLevelLock = new CLevelLock();
				cLevelLock.Level = cXMLItemChild2.asUShort("Level");
				if (cXMLItemChild2.Exist("Vip"))
				{
					cLevelLock.btVip = cXMLItemChild2.asByte("Vip");
				}
				cLevelLock.Desc = cXMLItemChild2.asString("Desc");
				cLevelLock.Pictrue = cXMLItemChild2.asString("Pic");
				cLevelLock.ucUIState = cXMLItemChild2.asByte("UIState");
				// The presence of "Popup" alone enables the popup.
				cLevelLock.bPopup = cXMLItemChild2.Exist("Popup");
				if (cXMLItemChild2.Exist("group"))
				{
					cLevelLock.btGroup = cXMLItemChild2.asByte("group");
				}
				if (cXMLItemChild2.Exist("effect"))
				{
					cLevelLock.strEffect = cXMLItemChild2.asString("effect");
				}
				// Rules are keyed by their UIState, which is what GetLockLevel and
				// GetLevelLockInfo search for.
				cIconInfo.IconDic.Add((ushort)cLevelLock.ucUIState, cLevelLock);
			}
			this.m_IconInfoDic.Add(cIconInfo.btId, cIconInfo);
		}
	}

	/// <summary>
	/// Reads one artifact per row. Columns 12 to 22 each hold a '|' list of per-level values for
	/// one attribute.
	/// </summary>
	internal void LoadArtifact(string context)
	{
		CSVReader csvReader = new CSVReader(context, '\t', 2);
		while (csvReader.Next)
		{
			CArtifactInfo cArtifactInfo = new CArtifactInfo();
			cArtifactInfo.usID = csvReader[0].asUShort();
			cArtifactInfo.strIcon = csvReader[1].asString();
			cArtifactInfo.strName = csvReader[2].asString();
			cArtifactInfo.usModelId = csvReader[3].asUShort();
			cArtifactInfo.Pos = csvReader[4].asVector3(',');
			cArtifactInfo.Rot = csvReader[5].asVector3(',');
			cArtifactInfo.usSkillID = csvReader[6].asUShort();
			cArtifactInfo.eUnlockType = (eTaskCompleteType)csvReader[7].asUShort();
			cArtifactInfo.usPartId = csvReader[26].asUShort();
			cArtifactInfo.uiParam1 = csvReader[8].asUInt();
			cArtifactInfo.uiParam2 = csvReader[9].asUInt();
			cArtifactInfo.fLevelArr = csvReader[10].asFloatArray('|');
			cArtifactInfo.fEnergyArr = csvReader[11].asFloatArray('|');
			cArtifactInfo.AttDic.Add(eAttribute.eAT_MaxHealthPoint, csvReader[12].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_Attack, csvReader[13].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_Armor, csvReader[14].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_CritValue, csvReader[15].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_Tenacity, csvReader[16].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_IgnoreArmorValue, csvReader[17].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_Block, csvReader[18].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_CritDamage, csvReader[19].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_CritResist, csvReader[20].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_DamageRate, csvReader[21].asFloatArray('|'));
			cArtifactInfo.AttDic.Add(eAttribute.eAT_DamageReduction, csvReader[22].asFloatArray('|'));
			cArtifactInfo.strIntroduction = csvReader[23].asString();
			cArtifactInfo.btMaxLv = csvReader[24].asByte();
			cArtifactInfo.btDisplayStatus = csvReader[27].asByte();
			this.m_ArtifactDic.Add(cArtifactInfo.usID, cArtifactInfo);
		}
	}

	/// <summary>
	/// Maps artifact level to time, energy and energy reward; a repeated level throws.
	/// </summary>
	internal void LoadArtifactEnergy(string context)
	{
		CSVReader csvReader = new CSVReader(context, '\t', 2);
		while (csvReader.Next)
		{
			CArtifactEnergyInfo cArtifactEnergyInfo = new CArtifactEnergyInfo();
			cArtifactEnergyInfo.btLevel = csvReader[0].asByte();
			cArtifactEnergyInfo.usTime = csvReader[1].asUShort();
			cArtifactEnergyInfo.usEnergy = csvReader[2].asUShort();
			cArtifactEnergyInfo.usEnergyReward = csvReader[3].asUShort();
			this.m_ArtifactEnergyDic.Add(cArtifactEnergyInfo.btLevel, cArtifactEnergyInfo);
		}
	}

	/// <summary>
	/// Each top-level element is one month's sign-in calendar keyed by its OpenMonth attribute, and
	/// its children are the days.
	/// </summary>
	internal void LoadSignInConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "Sign.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			SSiginData sSiginData = default(SSiginData);
			CXMLItemChild cXMLItemChild2 = null;
			sSiginData.dataList = new List<SSiginData.SRewardData>();
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				SSiginData.SRewardData item = default(SSiginData.SRewardData);
				item.btIndex = cXMLItemChild2.asByte("Index");
				item.vipLevel = cXMLItemChild2.asByte("VIPLevel");
				string[] array = cXMLItemChild2.asString("Item").Split(new char[]
				{
					'='
				});
				// Item is "item=count"; parts 0 and 1 give the reward.
				for (int i = 0; i < array.Length; i++)
				{
					item.rewardItem = new SItemCountInfo
					{
						usItemId = ushort.Parse(array[0]),
						usCount = ushort.Parse(array[1])
					};
				}
				Array.Clear(array, 0, array.Length);
				sSiginData.dataList.Add(item);
			}
			this.m_siginDataMap.Add(cXMLItemChild.asByte("OpenMonth"), sSiginData);
		}
	}

	internal void LoadTitleinfoConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CTitleinfo cTitleinfo = new CTitleinfo();
			cTitleinfo.ucID = csvReader[0].asByte();
			cTitleinfo.titleName = csvReader[1].asString();
			cTitleinfo.titleType = (eTitleType)csvReader[2].asByte();
			cTitleinfo.uiTime = csvReader[5].asUInt();
			// A time of 0 selects TimeType.limit, and any other time selects TimeType.Forever.
			cTitleinfo.timeType = ((cTitleinfo.uiTime == 0u) ? CTitleinfo.TimeType.limit : CTitleinfo.TimeType.Forever);
			cTitleinfo.titleDescription = csvReader[6].asString();
			cTitleinfo.obtainDescription = csvReader[7].asString();
			cTitleinfo.pictureID = csvReader[8].asString();
			cTitleinfo.rarity = csvReader[9].asByte();
			cTitleinfo.Param1 = csvReader[3].asUInt();
			cTitleinfo.Param2 = csvReader[4].asUInt();
			// Column 10 is "attribute=value|..." with numeric attribute IDs.
			string text = csvReader[10].asString();
			string[] array = text.Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					'='
				});
				cTitleinfo.AttributeDic.Add((eAttribute)int.Parse(array2[0]), float.Parse(array2[1]));
			}
			text = csvReader[11].asString();
			string[] array3 = text.Split(new char[]
			{
				','
			});
			// The position is set only when column 11 has exactly three comma parts.
			if (array3.Length == 3)
			{
				cTitleinfo.Pos = new Vector3(float.Parse(array3[0]), float.Parse(array3[1]), float.Parse(array3[2]));
			}
			this.m_TitleinfoList.Add(cTitleinfo.ucID, cTitleinfo);
		}
	}

	/// <summary>
	/// Unknown title IDs are logged and give null.
	/// </summary>
	public CTitleinfo GetTitleInfo(byte id)
	{
		if (this.m_TitleinfoList.ContainsKey(id))
		{
			return this.m_TitleinfoList[id];
		}
		UnityEngine.Debug.LogError("没有称号" + id);
		return null;
	}

	/// <summary>
	/// Reads one gem per row; column 5 holds its attributes as "attribute=value|...".
	/// </summary>
	internal void LoadGemInfoConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			SGemInfo sGemInfo = new SGemInfo
			{
				AttributesMap = new Dictionary<eAttribute, float>()
			};
			sGemInfo.itemId = csvReader[0].asUShort();
			sGemInfo.type = csvReader[1].asByte();
			sGemInfo.lowestQuality = csvReader[3].asByte();
			sGemInfo.IconName = csvReader[2].asString();
			sGemInfo.strTinyIcons = csvReader[4].asString();
			sGemInfo.AttributesMap = csvReader[5].asAttr_FloatDic('|', '=');
			this.m_inlayGemMap.Add(sGemInfo.itemId, sGemInfo);
		}
	}

	/// <summary>
	/// Maps message ID to text; a repeated ID throws.
	/// </summary>
	internal void LoadMessageConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			SLocalText sLocalText = default(SLocalText);
			sLocalText.itemId = csvReader[0].asUShort();
			sLocalText.message = csvReader[1].asString();
			this.m_CLocalTextMap.Add(sLocalText.itemId, sLocalText);
		}
	}

	internal void LoadLegionConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			SLegion sLegion = new SLegion();
			sLegion.LegionLevel = csvReader[0].asByte();
			sLegion.LegionExp = csvReader[1].asUInt();
			sLegion.LegionMembers = csvReader[2].asByte();
			this.m_CSLegionMap.Add((ushort)sLegion.LegionLevel, sLegion);
		}
	}

	internal void LoadRuneGrooveConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			RuneGroove runeGroove = new RuneGroove();
			runeGroove.Type = csvReader[0].asUInt();
			runeGroove.Index = csvReader[1].asUInt();
			runeGroove.UnlockLevel = csvReader[2].asUInt();
			runeGroove.Coordinate = csvReader[3].asString();
			this.m_CSRuneGroove.Add(runeGroove);
		}
	}

	internal void LoadRuneAttributeConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			RuneAttribute runeAttribute = new RuneAttribute();
			runeAttribute.ItemID = csvReader[0].asUShort();
			runeAttribute.Name = csvReader[1].asString();
			runeAttribute.Attribute = csvReader[2].asString();
			this.m_CSRuneAttribute.Add(runeAttribute);
		}
	}

	/// <summary>
	/// Reuses LoadDifficultEctypeInfo, which reads only the first top-level element.
	/// </summary>
	internal void LoadMagicEctypeConfig(string WwwContext)
	{
		CXMLReaderWrapper reader = new CXMLReaderWrapper(WwwContext, "MagicEctypeInfo.xml");
		this.m_MagicEctypeInfo = this.LoadDifficultEctypeInfo(reader);
	}

	internal void LoadPitfallInfoConfig(string WwwContext)
	{
		CXMLReaderWrapper reader = new CXMLReaderWrapper(WwwContext, "PitfallInfo.xml");
		this.m_PitfallInfo = this.LoadDifficultEctypeInfo(reader);
	}

	/// <summary>
	/// Reads only the first top-level element: its attributes fill the struct, and its children
	/// become the DifficultList entries.
	/// </summary>
	internal SDifficultEctypeInfo LoadDifficultEctypeInfo(CXMLReaderWrapper reader)
	{
		SDifficultEctypeInfo result = default(SDifficultEctypeInfo);
		CXMLItemChild cXMLItemChild = null;
		reader.TryGetChild(out cXMLItemChild);
		result.btType = cXMLItemChild.asByte("type");
		result.strTitle = cXMLItemChild.asString("Name");
		result.usCount = cXMLItemChild.asUShort("Count");
		if (cXMLItemChild.Exist("SceneText"))
		{
			result.Desc = cXMLItemChild.asString("SceneText");
		}
		if (cXMLItemChild.Exist("OpenDays"))
		{
			result.OpenDaysList = cXMLItemChild.asByteList("OpenDays", '|');
		}
		if (cXMLItemChild.Exist("CanBuy"))
		{
			result.bCanBuy = cXMLItemChild.asBool("CanBuy");
		}
		if (cXMLItemChild.Exist("Share"))
		{
			result.bShare = cXMLItemChild.asBool("Share");
		}
		if (cXMLItemChild.Exist("BuyCountType"))
		{
			result.btBuyCountType = cXMLItemChild.asByte("BuyCountType");
		}
		result.DifficultList = new List<sDiffuse>();
		CXMLItemChild cXMLItemChild2 = null;
		while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
		{
			sDiffuse item = default(sDiffuse);
			item.usSceneId = cXMLItemChild2.asUShort("ID");
			item.iconName = cXMLItemChild2.asString("PictureId");
			item.diffuseText = cXMLItemChild2.asString("Difficulty");
			item.SceneEnergyVal = cXMLItemChild2.asUShort("Activity");
			item.SceneCombatVal = cXMLItemChild2.asUInt("Force");
			item.diffuseLevel = cXMLItemChild2.asByte("Level");
			item.strIntroduction = cXMLItemChild2.asString("Introduction");
			item.Rewards = cXMLItemChild2.asUShortList("ItemMap", '|');
			if (cXMLItemChild2.Exist("MonsterCount"))
			{
				// MonsterCount is "key=count,key=count" when present.
				item.MonsterCountDic = cXMLItemChild2.asByte_UShortDic("MonsterCount", ',', '=');
			}
			result.DifficultList.Add(item);
		}
		return result;
	}

	/// <summary>
	/// The break ends the outer loop after the first element.
	/// </summary>
	internal void LoadFallenNestInfoConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "FallenNestInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_FallenNestInfo.btSceneType = cXMLItemChild.asByte("type");
			this.m_FallenNestInfo.title = cXMLItemChild.asString("Name");
			this.m_FallenNestInfo.btLevel = cXMLItemChild.asByte("Level");
			this.m_FallenNestInfo.ScenePayerCount = cXMLItemChild.asByte("Count");
			this.m_FallenNestInfo.NestDiffuseList = new List<sDiffuse>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				sDiffuse item = default(sDiffuse);
				item.usSceneId = cXMLItemChild2.asUShort("ID");
				item.iconName = cXMLItemChild2.asString("PictureId");
				item.diffuseText = cXMLItemChild2.asString("Difficulty");
				item.SceneEnergyVal = cXMLItemChild2.asUShort("Activity");
				item.SceneCombatVal = cXMLItemChild2.asUInt("Force");
				item.diffuseLevel = cXMLItemChild2.asByte("Level");
				item.strIntroduction = cXMLItemChild2.asString("Introduction");
				item.Rewards = cXMLItemChild2.asUShortList("ItemMap", '|');
				List<byte> list = cXMLItemChild2.asByteList("ElementType", '|');
				item.SceneTypeList = new List<ElementType>(list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					item.SceneTypeList.Add((ElementType)list[i]);
				}
				this.m_FallenNestInfo.NestDiffuseList.Add(item);
			}
			break;
		}
	}

	/// <summary>
	/// Writes into CapacityDataManage.Instance.m_VitalInfo rather than a field here, and stops
	/// after the first element.
	/// </summary>
	internal void LoadCapacityInfoConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "LifeWellsInfor.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CapacityDataManage.Instance.m_VitalInfo.btSceneType = cXMLItemChild.asByte("type");
			CapacityDataManage.Instance.m_VitalInfo.title = cXMLItemChild.asString("Name");
			CapacityDataManage.Instance.m_VitalInfo.btLevel = cXMLItemChild.asByte("Level");
			CapacityDataManage.Instance.m_VitalInfo.ScenePayerCount = cXMLItemChild.asByte("Count");
			CapacityDataManage.Instance.m_VitalInfo.OpenDaysList = cXMLItemChild.asByteList("OpenDays", '|');
			CapacityDataManage.Instance.m_VitalInfo.Desc = cXMLItemChild.asString("SceneText");
			CapacityDataManage.Instance.m_VitalInfo.NestDiffuseList = new List<sDiffuse>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				sDiffuse item = default(sDiffuse);
				item.usSceneId = cXMLItemChild2.asUShort("ID");
				item.iconName = cXMLItemChild2.asString("PictureId");
				item.diffuseText = cXMLItemChild2.asString("Difficulty");
				item.SceneEnergyVal = cXMLItemChild2.asUShort("Activity");
				item.SceneCombatVal = cXMLItemChild2.asUInt("Force");
				item.diffuseLevel = cXMLItemChild2.asByte("Level");
				item.strIntroduction = cXMLItemChild2.asString("Introduction");
				item.Rewards = cXMLItemChild2.asUShortList("ItemMap", '|');
				List<byte> list = cXMLItemChild2.asByteList("ElementType", '|');
				item.SceneTypeList = new List<ElementType>(list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					item.SceneTypeList.Add((ElementType)list[i]);
				}
				CapacityDataManage.Instance.m_VitalInfo.NestDiffuseList.Add(item);
			}
			break;
		}
	}

	/// <summary>
	/// Reads only the first top-level element, and its children become the difficulty list.
	/// </summary>
	internal void LoadGoldNationConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "GuardInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_GoldNationInfo.title = cXMLItemChild.asString("Name");
			this.m_GoldNationInfo.btSceneType = cXMLItemChild.asByte("type");
			this.m_GoldNationInfo.btLevel = cXMLItemChild.asByte("Level");
			this.m_GoldNationInfo.ScenePayerCount = cXMLItemChild.asByte("Count");
			this.m_GoldNationInfo.IsCanBuy = cXMLItemChild.asBool("CanBuy");
			this.m_GoldNationInfo.GoldNationDiffuseList = new List<sDiffuse>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				sDiffuse item = default(sDiffuse);
				item.usSceneId = cXMLItemChild2.asUShort("ID");
				item.diffuseText = cXMLItemChild2.asString("Difficulty");
				item.iconName = cXMLItemChild2.asString("PictureId");
				item.SceneEnergyVal = cXMLItemChild2.asUShort("Activity");
				item.SceneCombatVal = cXMLItemChild2.asUInt("Force");
				item.diffuseLevel = cXMLItemChild2.asByte("Level");
				item.Rewards = cXMLItemChild2.asUShortList("ItemMap", '|');
				this.m_GoldNationInfo.GoldNationDiffuseList.Add(item);
			}
			break;
		}
	}

	/// <summary>
	/// Keyed by usLimitEnd, so two ranges with the same end throw.
	/// </summary>
	internal void LoadArenaRewardConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			SArenaReward sArenaReward = default(SArenaReward);
			sArenaReward.usLimitStart = csvReader[0].asUInt();
			sArenaReward.usLimitEnd = csvReader[1].asUInt();
			sArenaReward.usArenaPoints = csvReader[2].asUShort();
			sArenaReward.usGem = csvReader[3].asUShort();
			this.ArenaRewardDic.Add(sArenaReward.usLimitEnd, sArenaReward);
		}
	}

	internal void LoadShopViewConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "ShopView.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			SShopView sShopView = default(SShopView);
			sShopView.btType = cXMLItemChild.asByte("Type");
			if (cXMLItemChild.Exist("levellock"))
			{
				sShopView.btLevellock = cXMLItemChild.asByte("levellock");
			}
			sShopView.itemDic = new Dictionary<Vector2, ushort[]>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				// Each child maps a "Level" Vector2 range to its comma-separated item IDs.
				Vector2 key = cXMLItemChild2.GetVector2("Level");
				ushort[] value = cXMLItemChild2.asUShortArray("ItemList", ',');
				sShopView.itemDic.Add(key, value);
			}
			this.ShopViewDic.Add(sShopView.btType, sShopView);
		}
	}

	/// <summary>
	/// Column 0 of each row is one guide level.
	/// </summary>
	internal void LoadGuideLevelConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			this.m_guideLevel.Add(csvReader[0].asByte());
		}
	}

	/// <summary>
	/// Reads only the first top-level element; its children are bosses keyed by scene ID.
	/// </summary>
	internal void LoadLastDayBattleConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "ArmageddonInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_lastDayBattleData.strName = cXMLItemChild.asString("Name");
			this.m_lastDayBattleData.usBattleType = cXMLItemChild.asByte("type");
			this.m_lastDayBattleData.usLevel = cXMLItemChild.asByte("Level");
			this.m_lastDayBattleData.strIcon = cXMLItemChild.asString("PictureId");
			this.m_lastDayBattleData.dicLastDayBossData = new Dictionary<ushort, LastDayBossData>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				LastDayBossData lastDayBossData = new LastDayBossData();
				lastDayBossData.usSceneLevel = cXMLItemChild2.asUShort("Level");
				lastDayBossData.strScenePic = cXMLItemChild2.asString("PictureId");
				lastDayBossData.strIntrodution = cXMLItemChild2.asString("Introduction");
				lastDayBossData.uiScore = cXMLItemChild2.asByte("CourageNumber");
				lastDayBossData.uiCostActivity = cXMLItemChild2.asUInt("Activity");
				lastDayBossData.uiSceneId = cXMLItemChild2.asUShort("ID");
				lastDayBossData.uiMosterId = cXMLItemChild2.asUInt("MonsterID");
				// BossLevel is "min|max"; a missing part leaves that bound at its default.
				List<byte> list = cXMLItemChild2.asByteList("BossLevel", '|');
				List<byte> list2 = cXMLItemChild2.asByteList("ElementType", '|');
				lastDayBossData.SceneTypeList = new List<ElementType>(list2.Count);
				for (int i = 0; i < list2.Count; i++)
				{
					lastDayBossData.SceneTypeList.Add((ElementType)list2[i]);
				}
				if (list.Count > 0)
				{
					lastDayBossData.uiMinBossLv = (uint)list[0];
				}
				if (list.Count > 1)
				{
					lastDayBossData.uiMaxBossLv = (uint)list[1];
				}
				// HeroAI entries are "hero=ai". A malformed entry raises a UAssert and is skipped.
				List<string> list3 = cXMLItemChild2.asStringList("HeroAI", '|');
				for (int j = 0; j < list3.Count; j++)
				{
					string[] array = list3[j].Split(new char[]
					{
						'='
					});
					if (array.Length < 2)
					{
						UAssert.Assert(false, "找陈林", new string[]
						{
							"世界末日的表中ai配的不对"
						});
					}
					else
					{
						lastDayBossData.m_dicHeroId.Add(Convert.ToInt32(array[0]), Convert.ToInt32(array[1]));
					}
				}
				// Count entries are "vip=count", checked the same way.
				List<string> list4 = cXMLItemChild2.asStringList("Count", '|');
				for (int k = 0; k < list4.Count; k++)
				{
					string[] array2 = list4[k].Split(new char[]
					{
						'='
					});
					if (array2.Length < 2)
					{
						UAssert.Assert(false, "找陈林", new string[]
						{
							"世界末日的表中ai配的不对"
						});
					}
					else
					{
						lastDayBossData.m_dicVipCount.Add(Convert.ToInt32(array2[0]), Convert.ToInt32(array2[1]));
					}
				}
				this.m_lastDayBattleData.dicLastDayBossData.Add(lastDayBossData.uiSceneId, lastDayBossData);
			}
			break;
		}
	}

	/// <summary>
	/// True when the account's current level is one of the guide levels.
	/// </summary>
	public bool IsPlayerLevelUpToHome()
	{
		for (int i = 0; i < this.m_guideLevel.Count; i++)
		{
			if ((int)this.m_guideLevel[i] == (int)Single<CAccountData>.Instance.m_ucLevel)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Column 0 is the AI type, and columns 1 and 2 are "key=id|..." maps for friends and enemies.
	/// </summary>
	internal void LoadAIConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CAIData cAIData = new CAIData
			{
				FriendAIDic = new Dictionary<byte, ushort>(),
				EnemyAIDic = new Dictionary<byte, ushort>()
			};
			cAIData.ucType = csvReader[0].asByte();
			cAIData.FriendAIDic = csvReader[1].asByte_UShortDic('|', '=');
			cAIData.EnemyAIDic = csvReader[2].asByte_UShortDic('|', '=');
			this.m_AIDataDic.Add(cAIData.ucType, cAIData);
		}
	}

	/// <summary>
	/// Reads one expedition stage per row, keyed by scene ID.
	/// </summary>
	internal void LoadExptditionConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			ExpeditionData expeditionData = new ExpeditionData();
			expeditionData.sceneID = csvReader[0].asUShort();
			expeditionData.levelID = csvReader[1].asByte();
			expeditionData.exp = csvReader[2].asUShort();
			expeditionData.gold = csvReader[3].asUShort();
			expeditionData.rewardID = csvReader[4].asUShort();
			expeditionData.battlePower = csvReader[5].asFloat();
			expeditionData.levelName = csvReader[6].asString();
			expeditionData.playCount = csvReader[7].asUShort();
			expeditionData.failCount = csvReader[8].asUShort();
			expeditionData.resterVipInfo = csvReader[9].asByte_UShortDic('|', '=');
			expeditionData.uiDreamStone = csvReader[10].asUInt();
			expeditionData.fHPRate = csvReader[11].asFloat();
			expeditionData.baodiID = csvReader[12].asUInt();
			this.m_expeditionDic.Add(expeditionData.sceneID, expeditionData);
		}
	}

	/// <summary>
	/// An unknown gem raises a UAssert and gives 0; an attribute the gem lacks gives 0 silently.
	/// </summary>
	public float GetGemInfoTypeValue(ushort gemID, eAttribute att)
	{
		if (!this.m_inlayGemMap.ContainsKey(gemID))
		{
			UAssert.Assert(false, "策划", new string[]
			{
				"no find id " + gemID
			});
			return 0f;
		}
		if (!this.m_inlayGemMap[gemID].AttributesMap.ContainsKey(att))
		{
			return 0f;
		}
		return this.m_inlayGemMap[gemID].AttributesMap[att];
	}

	/// <summary>
	/// Returns the gem's stored attribute dictionary itself, or null after a UAssert.
	/// </summary>
	public Dictionary<eAttribute, float> GetGemAttributeDic(ushort usGemID)
	{
		if (!this.m_inlayGemMap.ContainsKey(usGemID))
		{
			UAssert.Assert(false, "策划", new string[]
			{
				"no find id " + usGemID
			});
			return null;
		}
		return this.m_inlayGemMap[usGemID].AttributesMap;
	}

	/// <summary>
	/// Adds up the attributes of every suit tier whose piece count is at most needEquip and returns
	/// the total for att. For example, if tier 2 grants Attack 10 and tier 4 grants Attack 20 and
	/// Armor 5, then with needEquip 4 Attack totals 30, and with needEquip 3 it is 10.
	/// </summary>
	public float GetEquipSuitAttribute(ushort equipID, eAttribute att, byte needEquip)
	{
		float result = 0f;
		Dictionary<eAttribute, float> dictionary = new Dictionary<eAttribute, float>();
		if (!this.m_equipSuitDic.ContainsKey(equipID))
		{
			return result;
		}
		foreach (KeyValuePair<byte, Dictionary<eAttribute, float>> current in this.m_equipSuitDic[equipID])
		{
			if (current.Key <= needEquip)
			{
				// GetSuitDic(equipID) returns the same dictionary being iterated, so this reads
				// the current tier's attributes.
				foreach (KeyValuePair<eAttribute, float> current2 in this.GetSuitDic(equipID)[current.Key])
				{
					if (!dictionary.ContainsKey(current2.Key))
					{
						dictionary.Add(current2.Key, current2.Value);
					}
					else
					{
						dictionary[current2.Key] += current2.Value;
					}
				}
			}
		}
		if (dictionary.ContainsKey(att))
		{
			result = dictionary[att];
		}
		return result;
	}

	/// <summary>
	/// Returns 0 for an attribute that is absent.
	/// </summary>
	public float GetValue(Dictionary<eAttribute, float> AttributesMap, eAttribute att)
	{
		if (!AttributesMap.ContainsKey(att))
		{
			return 0f;
		}
		return AttributesMap[att];
	}

	/// <summary>
	/// Takes the account's equipment in slot type for its current equip level, then formats a copy
	/// of that level's main attributes.
	/// </summary>
	public string GetEquipBaseAttribute(ushort equipID, byte type, bool isMyAttr = false)
	{
		CEquipData cEquipData = Single<CAccountData>.Instance.m_EquipArray[(int)type];
		CEquipLevel equipLevelInfo = Single<GameConfig>.Instance.GetEquipLevelInfo(equipID, cEquipData.ucEquipLevel);
		Dictionary<eAttribute, float> AttributesMap = new Dictionary<eAttribute, float>(equipLevelInfo.MainAttribute);
		return this.getBaseAttribute(AttributesMap, isMyAttr);
	}

	/// <summary>
	/// Returns the sprite name for attributes that have an icon, and an empty string for the rest.
	/// </summary>
	public string GetIconName(eAttribute attribute)
	{
		string result = string.Empty;
		string text = Single<CUIManager>.Instance.propertyTextArray[(int)attribute];
		switch (attribute)
		{
		case eAttribute.eAT_MaxHealthPoint:
			result = "icon_Hp";
			break;
		case eAttribute.eAT_LifeRecoverySpeed:
			break;
		case eAttribute.eAT_LifeRecoveryNumber:
			break;
		case eAttribute.eAT_Attack:
			result = "icon_Attack";
			break;
		case eAttribute.eAT_AttackEnhancement:
			break;
		case eAttribute.eAT_SkillOneEnhancement:
			break;
		case eAttribute.eAT_SkillTwoEnhancement:
			break;
		case eAttribute.eAT_SkillThreeEnhancement:
			break;
		case eAttribute.eAT_SkillFourEnhancement:
			break;
		case eAttribute.eAT_Armor:
			result = "icon_Armor";
			break;
		case eAttribute.eAT_MaxXPoint:
			break;
		case eAttribute.eAT_StiffValue:
			break;
		case eAttribute.eAT_MoveSpeed:
			break;
		case eAttribute.eAT_AttackSpeed:
			break;
		case eAttribute.eAT_CritValue:
			result = "icon_Crit";
			break;
		case eAttribute.eAT_EngeryAttack:
			break;
		case eAttribute.eAT_MaxEnergy:
			break;
		case eAttribute.eAT_EnergyRecoverySpeed:
			break;
		case eAttribute.eAT_IgnoreArmorValue:
			result = "icon_IgnoreArmor";
			break;
		case eAttribute.eAT_Block:
			result = "icon_block";
			break;
		case eAttribute.eAT_Tenacity:
			result = "icon_Tenacity";
			break;
		case eAttribute.eAT_CritDamage:
			result = "icon_CritDamage";
			break;
		case eAttribute.eAT_CritResist:
			result = "icon_CritResist";
			break;
		case eAttribute.eAT_DamageRate:
			result = "icon_DamageRate";
			break;
		case eAttribute.eAT_DamageReduction:
			result = "icon_DamageReduction";
			break;
		case eAttribute.eAT_FireEnhancement:
			result = "icon_FireVal";
			break;
		case eAttribute.eAT_FireResist:
			result = "icon_FireResistance";
			break;
		case eAttribute.eAT_IceEnhancement:
			result = "icon_IceVal";
			break;
		case eAttribute.eAT_IceResist:
			result = "icon_IceResistance";
			break;
		case eAttribute.eAT_LightEnhancement:
			result = "icon_lightVal";
			break;
		case eAttribute.eAT_LightResist:
			result = "icon_lightResistance";
			break;
		case eAttribute.eAT_Max:
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds NGUI color-tagged lines for each non-zero attribute, skipping the fire, ice and light
	/// ones. [FFFFFF] colors the name white, [7fff00] colors the value, and [-] ends the color.
	/// </summary>
	public string getBaseAttribute(Dictionary<eAttribute, float> AttributesMap, bool isMyAttr = false)
	{
		StringBuilder stringBuilder = new StringBuilder(string.Empty);
		foreach (KeyValuePair<eAttribute, float> current in AttributesMap)
		{
			if (current.Value != 0f)
			{
				if (current.Key == eAttribute.eAT_FireEnhancement || current.Key == eAttribute.eAT_FireResist || current.Key == eAttribute.eAT_IceEnhancement || current.Key == eAttribute.eAT_IceResist || current.Key == eAttribute.eAT_LightEnhancement || current.Key == eAttribute.eAT_LightResist)
				{
					continue;
				}
				string attributeStr = MGUtility.GetAttributeStr(current.Value, current.Key);
				// The player's own view separates name and value with two spaces and ends the line
				// with "|"; the other view uses an ideographic space and puts a '+' before the
				// value.
				if (isMyAttr)
				{
					stringBuilder.Append("[FFFFFF]" + Single<CUIManager>.Instance.propertyTextArray[(int)current.Key] + "  [7fff00]" + attributeStr + "[-]| \r\n");
				}
				else
				{
					stringBuilder.Append("[FFFFFF]" + Single<CUIManager>.Instance.propertyTextArray[(int)current.Key] + "\u3000[7fff00]+" + attributeStr + "[-] \r\n");
				}
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Each row is a combo range with its bonus and tip, kept in file order.
	/// </summary>
	internal void LoadComboAddtion(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			SComboAddtion sComboAddtion = default(SComboAddtion);
			sComboAddtion.usComboMin = csvReader[0].asUShort();
			sComboAddtion.usComboMax = csvReader[1].asUShort();
			sComboAddtion.fAddtion = csvReader[2].asFloat();
			sComboAddtion.sComboTips = csvReader[3].asString();
			this.m_ComboAddtionList.Add(sComboAddtion);
		}
	}

	/// <summary>
	/// Returns 0 when the artifact level has no energy row.
	/// </summary>
	public ushort GetAccidentPower(byte ArtifactLevel)
	{
		if (this.m_ArtifactEnergyDic.ContainsKey(ArtifactLevel))
		{
			return this.m_ArtifactEnergyDic[ArtifactLevel].usEnergyReward;
		}
		return 0;
	}

	/// <summary>
	/// Maps task ID to open day, online time and item; a repeated ID throws.
	/// </summary>
	public void LoadLoginPetInfo(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			CLoginPetInfo cLoginPetInfo = new CLoginPetInfo();
			cLoginPetInfo.btTaskId = csvReader[0].asByte();
			cLoginPetInfo.btOpenDay = csvReader[2].asByte();
			cLoginPetInfo.uiOnlineTime = csvReader[5].asUInt();
			cLoginPetInfo.ItemId = csvReader[3].asUShort();
			this.m_CLoginPetDic.Add(cLoginPetInfo.btTaskId, cLoginPetInfo);
		}
	}

	/// <summary>
	/// Rows go into the table on Single&lt;GameConfig&gt;.Instance, and a repeated ID raises a
	/// UAssert before Add.
	/// </summary>
	public void LoadStarCondition(string text)
	{
		CSVReader csvReader = new CSVReader(text, '\t', 2);
		while (csvReader.Next)
		{
			if (Single<GameConfig>.Instance.starCondition.ContainsKey(csvReader[0].asUShort()))
			{
				UAssert.Assert(false, "策划", new string[]
				{
					"重复的ID"
				});
			}
			Single<GameConfig>.Instance.starCondition.Add(csvReader[0].asUShort(), csvReader[1].asUShort_Dic(',', '='));
		}
	}

	public Dictionary<eStarCondition, ushort[]> GetStarConditionDic(ushort id)
	{
		if (!this.starCondition.ContainsKey(id))
		{
			return null;
		}
		return this.starCondition[id];
	}

	public CLoginPetInfo GetLoginPetInfo(byte btID)
	{
		CLoginPetInfo result;
		if (this.m_CLoginPetDic.TryGetValue(btID, out result))
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Reads one god tree level per row.
	/// </summary>
	public void LoadGordTreeConfig(string WwwContext)
	{
		string text = string.Empty;
		string[] array = null;
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			GodTreeData godTreeData = new GodTreeData();
			godTreeData.GodTreeLv = csvReader[0].asUShort();
			godTreeData.LevelUpExp = csvReader[1].asUShort();
			godTreeData.TreeModelID = csvReader[2].asUShort();
			godTreeData.SnatchRewardID = csvReader[3].asUShort();
			godTreeData.RewardID = csvReader[4].asUShort();
			text = csvReader[5].asString();
			godTreeData.ItemID = new List<ushort>();
			// Column 5 is a '|' item list; "0" or an empty cell gives an empty list.
			if (text != "0" && text != string.Empty)
			{
				array = text.Split(new char[]
				{
					'|'
				});
				for (int i = 0; i < array.Length; i++)
				{
					godTreeData.ItemID.Add(ushort.Parse(array[i]));
				}
			}
			godTreeData.RewordExp = csvReader[6].asUShort();
			godTreeData.RewordTime = csvReader[7].asUInt();
			godTreeData.FirstRewardID = csvReader[8].asUShort();
			godTreeData.FreeTimes = csvReader[9].asUShort();
			text = csvReader[10].asString();
			godTreeData.RefreshTimeDic = new Dictionary<byte, uint>();
			// Column 10 is a single "key=value" pair, and "0" or an empty cell gives an empty
			// dictionary.
			if (text != "0" && text != string.Empty)
			{
				array = text.Split(new char[]
				{
					'='
				});
				godTreeData.RefreshTimeDic.Add(byte.Parse(array[0]), uint.Parse(array[1]));
			}
			godTreeData.BuyDiamondMax = csvReader[11].asUShort();
			godTreeData.DiamondConsumptionDic = csvReader[12].asByte_UShortDic('|', '=');
			godTreeData.FreeReduceHours = csvReader[13].asUInt();
			godTreeData.DiamondReduceHours = csvReader[14].asUInt();
			this.m_GodTreeDic.Add(godTreeData.GodTreeLv, godTreeData);
		}
	}

	/// <summary>
	/// Reads the model ID from the artifact record that GetArtifactInfo returns.
	/// </summary>
	public ushort GetArtifactModelId(ushort godId)
	{
		return this.GetArtifactInfo(godId).usModelId;
	}

	public CArtifactInfo GetArtifactInfo(ushort id)
	{
		CArtifactInfo result;
		if (this.m_ArtifactDic.TryGetValue(id, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("神器没有找到：ID" + id);
		return null;
	}

	public bool IsArtifactForge(ushort id)
	{
		return this.m_ArtifactForgeDic.ContainsKey(id);
	}

	/// <summary>
	/// An unknown artifact or level is reported with Debug.Log and gives null.
	/// </summary>
	public CArtifactForge GetArtifactForge(ushort id, byte level)
	{
		Dictionary<byte, CArtifactForge> dictionary = null;
		if (this.m_ArtifactForgeDic.TryGetValue(id, out dictionary))
		{
			CArtifactForge result = null;
			if (dictionary.TryGetValue(level, out result))
			{
				return result;
			}
		}
		UnityEngine.Debug.Log("神器没有找到：ID" + id + level);
		return null;
	}

	/// <summary>
	/// Count - 1 is taken as the top level, with levels counted from 0: levels 0 to 5 give 6
	/// entries and a result of 5. An unknown artifact logs an error and gives 0.
	/// </summary>
	public byte GetMaxArtifactForgeLevel(ushort id)
	{
		Dictionary<byte, CArtifactForge> dictionary = null;
		if (this.m_ArtifactForgeDic.TryGetValue(id, out dictionary))
		{
			return (byte)(dictionary.Count - 1);
		}
		UnityEngine.Debug.LogError("神器没有找到：ID" + id);
		return 0;
	}

	/// <summary>
	/// Level 0 is silent when missing; other missing levels are logged.
	/// </summary>
	public CArtifactEnergyInfo GetArtifactEnergyInfo(byte level)
	{
		CArtifactEnergyInfo result;
		if (this.m_ArtifactEnergyDic.TryGetValue(level, out result))
		{
			return result;
		}
		if (level != 0)
		{
			UnityEngine.Debug.LogError("神器能量没有找到：ID" + level);
		}
		return null;
	}

	/// <summary>
	/// Clears the page table, then turns each row into the next level on page 1 through
	/// AddArtifactLootingData. RobFightData ends as the last row.
	/// </summary>
	public void LoadArtifactLootingConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		this.m_FighChapterDic.Clear();
		while (csvReader.Next)
		{
			FightChapterData fightChapterData = new FightChapterData();
			fightChapterData.PlunderNumber = csvReader[0].asUInt();
			fightChapterData.EnergyRatio = csvReader[1].asFloat();
			this.RobFightData = fightChapterData;
			this.AddArtifactLootingData(fightChapterData);
		}
	}

	/// <summary>
	/// Each of the three columns holds "x,y,z". A valid position is registered for its home button,
	/// and a cell with fewer than three parts is skipped.
	/// </summary>
	public void LoadMainFuncConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		string[] array = null;
		while (csvReader.Next)
		{
			MainFuncConfigData mainFuncConfigData = new MainFuncConfigData();
			string text = csvReader[0].asString();
			array = text.Split(new char[]
			{
				','
			});
			if (array.Length > 2)
			{
				mainFuncConfigData.WarPosition = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
				this.m_ClickHomeBtn.Add(eClickBtnMove.FightStart, mainFuncConfigData.WarPosition);
			}
			text = csvReader[1].asString();
			array = text.Split(new char[]
			{
				','
			});
			if (array.Length > 2)
			{
				mainFuncConfigData.ArenaPosition = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
				this.m_ClickHomeBtn.Add(eClickBtnMove.ArenaStart, mainFuncConfigData.ArenaPosition);
			}
			text = csvReader[2].asString();
			array = text.Split(new char[]
			{
				','
			});
			if (array.Length > 2)
			{
				mainFuncConfigData.ChallengePosition = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
				this.m_ClickHomeBtn.Add(eClickBtnMove.ChallengeStart, mainFuncConfigData.ChallengePosition);
			}
		}
	}

	/// <summary>
	/// Writes GoldDataManage.Instance.m_GoldData from the first element only.
	/// </summary>
	internal void LoadGoldInfoConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "GoldInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			GoldDataManage.Instance.m_GoldData.PictureId = cXMLItemChild.asString("PictureId");
			GoldDataManage.Instance.m_GoldData.Name = cXMLItemChild.asString("Name");
			GoldDataManage.Instance.m_GoldData.btSceneType = cXMLItemChild.asByte("type");
			GoldDataManage.Instance.m_GoldData.btLevel = cXMLItemChild.asByte("Level");
			GoldDataManage.Instance.m_GoldData.ScenePayerCount = cXMLItemChild.asByte("Count");
			GoldDataManage.Instance.m_GoldData.NestGoldLevelList = new List<GoldLandlevelData>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				GoldLandlevelData item = new GoldLandlevelData
				{
					ID = cXMLItemChild2.asUShort("ID"),
					PictureId = cXMLItemChild2.asString("PictureId"),
					Color = cXMLItemChild2.asString("Color"),
					Introduction = cXMLItemChild2.asString("Introduction"),
					Level = cXMLItemChild2.asUInt("Level"),
					Activity = cXMLItemChild2.asUInt("Activity"),
					Force = cXMLItemChild2.asUShort("Force"),
					Rewards = cXMLItemChild2.asUShortList("ItemMap", '|')
				};
				// BossLevel is "min|max"; a missing part leaves that bound at its default.
				List<byte> list = cXMLItemChild2.asByteList("BossLevel", '|');
				if (list.Count > 0)
				{
					item.uiMinBossLv = (uint)list[0];
				}
				if (list.Count > 1)
				{
					item.uiMaxBossLv = (uint)list[1];
				}
				item.uiMosterId = cXMLItemChild2.asUInt("MonsterID");
				GoldDataManage.Instance.m_GoldData.NestGoldLevelList.Add(item);
			}
			break;
		}
	}

	/// <summary>
	/// Column 0 is the chat channel and column 2 its cooldown.
	/// </summary>
	public void LoadChatCDInfo(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			byte key = csvReader[0].asByte();
			byte value = csvReader[2].asByte();
			this.m_ChatCDDic.Add(key, value);
		}
	}

	/// <summary>
	/// Unknown channels are logged and give 0.
	/// </summary>
	public byte GetChatCD(byte id)
	{
		byte result;
		if (this.m_ChatCDDic.TryGetValue(id, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("ChatChannelCountDown.txt配错了，没有id:" + id);
		return 0;
	}

	/// <summary>
	/// Column 2 is "attribute=value|...", and column 6 holds maximum skill levels as
	/// "skill=level|..." or "NULL".
	/// </summary>
	public void LoadMagicArrayInfo(string WwwContext)
	{
		string text = string.Empty;
		string[] array = null;
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CMagicArrayInfo cMagicArrayInfo = new CMagicArrayInfo();
			cMagicArrayInfo.btLevel = csvReader[0].asByte();
			cMagicArrayInfo.strName = csvReader[1].asString();
			cMagicArrayInfo.strTitle = csvReader[10].asString();
			text = csvReader[2].asString();
			array = text.Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string[] array2 = array[i].Split(new char[]
				{
					'='
				});
				// A malformed pair logs and returns from the whole load, so this row and every
				// later row are dropped.
				if (array2.Length != 2)
				{
					UnityEngine.Debug.LogError("法阵表格配错了");
					return;
				}
				cMagicArrayInfo.AttributeDic.Add((eAttribute)int.Parse(array2[0]), float.Parse(array2[1]));
			}
			cMagicArrayInfo.usMaterialID = csvReader[3].asUShort();
			cMagicArrayInfo.uiExp = csvReader[4].asUInt();
			cMagicArrayInfo.strEffectName = csvReader[5].asString();
			text = csvReader[6].asString();
			if (text != "NULL")
			{
				array = text.Split(new char[]
				{
					'|'
				});
				for (int j = 0; j < array.Length; j++)
				{
					string[] array3 = array[j].Split(new char[]
					{
						'='
					});
					if (array3.Length != 2)
					{
						UnityEngine.Debug.LogError("法阵表格配错了");
						return;
					}
					cMagicArrayInfo.MaxSkillLvDic.Add(byte.Parse(array3[0]), byte.Parse(array3[1]));
				}
			}
			cMagicArrayInfo.btSkillID = csvReader[7].asByte();
			cMagicArrayInfo.usMaterialNum = csvReader[8].asUShort();
			cMagicArrayInfo.strDes = csvReader[9].asString();
			this.m_MagicArrayDic.Add(cMagicArrayInfo.btLevel, cMagicArrayInfo);
		}
	}

	/// <summary>
	/// Columns 5 and 9 are '|' float lists copied into arrays of the same length.
	/// </summary>
	public void LoadMagicArraySkillInfo(string WwwContext)
	{
		string text = string.Empty;
		string[] array = null;
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CMagicArraySkillInfo cMagicArraySkillInfo = new CMagicArraySkillInfo();
			cMagicArraySkillInfo.btID = csvReader[0].asByte();
			cMagicArraySkillInfo.strName = csvReader[1].asString();
			cMagicArraySkillInfo.strIcon = csvReader[2].asString();
			cMagicArraySkillInfo.strDes = csvReader[3].asString();
			cMagicArraySkillInfo.btMaxLevel = csvReader[6].asByte();
			cMagicArraySkillInfo.Attribute = (eAttribute)csvReader[4].asByte();
			text = csvReader[5].asString();
			array = text.Split(new char[]
			{
				'|'
			});
			cMagicArraySkillInfo.fAttFormulaArray = new float[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				cMagicArraySkillInfo.fAttFormulaArray[i] = float.Parse(array[i]);
			}
			cMagicArraySkillInfo.btEnhanceIndex = csvReader[7].asByte();
			cMagicArraySkillInfo.usMetiralID = csvReader[8].asUShort();
			text = csvReader[9].asString();
			array = text.Split(new char[]
			{
				'|'
			});
			cMagicArraySkillInfo.fMetFormulaArray = new float[array.Length];
			for (int j = 0; j < array.Length; j++)
			{
				cMagicArraySkillInfo.fMetFormulaArray[j] = float.Parse(array[j]);
			}
			cMagicArraySkillInfo.btUnlockLevel = csvReader[10].asByte();
			this.m_MagicArraySkillDic.Add(cMagicArraySkillInfo.btID, cMagicArraySkillInfo);
		}
	}

	/// <summary>
	/// Unknown magic array levels are logged and give null.
	/// </summary>
	public CMagicArrayInfo GetMagicArrayInfo(byte id)
	{
		CMagicArrayInfo result;
		if (this.m_MagicArrayDic.TryGetValue(id, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("法阵没有找到：ID" + id);
		return null;
	}

	public CMagicArraySkillInfo GetMagicArraySkillInfo(byte id)
	{
		CMagicArraySkillInfo result;
		if (this.m_MagicArraySkillDic.TryGetValue(id, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("法阵技能没有找到：" + id);
		return null;
	}

	/// <summary>
	/// Each top-level element is one campaign type with its maximum count, and its children are the
	/// resurrection tiers.
	/// </summary>
	internal void LoadResurrectedConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "Resurrected.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CResurrect cResurrect = new CResurrect();
			cResurrect.m_campaignType = (eCampaignType)cXMLItemChild.asByte("SceneType");
			cResurrect.m_resurrectType = (eResurrectType)cXMLItemChild.asByte("Type");
			cResurrect.m_usMaxCount = cXMLItemChild.asUShort("Max");
			cResurrect.m_resurrectDataList = new List<CResurrectData>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CResurrectData cResurrectData = new CResurrectData();
				cResurrectData.attChangeDic = new Dictionary<byte, CSkillConfig.CAttributeChange>();
				// NumberOfScene is "upper,lower", the count band the entry covers. A wrong length
				// raises a UAssert and stops the whole load.
				ushort[] array = cXMLItemChild2.asUShortArray("NumberOfScene", ',');
				if (array.Length != 2)
				{
					UAssert.Assert(false, "策划", new string[]
					{
						"NumberOfScene Error!"
					});
					return;
				}
				cResurrectData.m_usUpper = array[0];
				cResurrectData.m_usLower = array[1];
				cResurrectData.m_fCountdown = cXMLItemChild2.asFloat("Countdown");
				cResurrectData.m_useItem = default(SItemCountInfo);
				array = cXMLItemChild2.asUShortArray("UseItem", ',');
				if (array.Length != 2)
				{
					UAssert.Assert(false, "策划", new string[]
					{
						"UseItem Error!"
					});
					return;
				}
				cResurrectData.m_useItem.usItemId = array[0];
				cResurrectData.m_useItem.usCount = array[1];
				cResurrectData.m_uiUseGem = cXMLItemChild2.asUInt("UseGem");
				// GetBUFF entries are "attribute,value,percent,lifetime". A repeated attribute
				// within one tier raises a UAssert and stops the load.
				string[] array2 = cXMLItemChild2.asString("GetBUFF").Split(new char[]
				{
					'|'
				});
				for (int i = 0; i < array2.Length; i++)
				{
					string[] array3 = array2[i].Split(new char[]
					{
						','
					});
					CSkillConfig.CAttributeChange cAttributeChange = new CSkillConfig.CAttributeChange();
					byte key = byte.Parse(array3[0]);
					cAttributeChange.fValue = float.Parse(array3[1]);
					cAttributeChange.bPercent = bool.Parse(array3[2]);
					cAttributeChange.fLifeTime = float.Parse(array3[3]);
					if (cResurrectData.attChangeDic.ContainsKey(key))
					{
						UAssert.Assert(false, "策划", new string[]
						{
							"属性相同"
						});
						return;
					}
					cResurrectData.attChangeDic.Add(key, cAttributeChange);
				}
				cResurrectData.m_sIntroduction = cXMLItemChild2.asString("Introduction");
				cResurrect.m_resurrectDataList.Add(cResurrectData);
			}
			this.m_resurrectDic.Add(cResurrect.m_campaignType, cResurrect);
		}
	}

	/// <summary>
	/// Prefers items: holding enough of the configured item gives Item, otherwise enough gems gives
	/// Diamond, otherwise None. None is also returned when no tier applies to this count.
	/// </summary>
	public eResurrectItem IsMeetResurrect(eCampaignType campaignType, ushort count)
	{
		CResurrectData resurrectData = this.GetResurrectData(campaignType, count);
		if (resurrectData == null)
		{
			return eResurrectItem.None;
		}
		ushort num = Single<CAccountData>.Instance.ItemCount(resurrectData.m_useItem.usItemId);
		if (num < resurrectData.m_useItem.usCount)
		{
			if (Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] < resurrectData.m_uiUseGem)
			{
				return eResurrectItem.None;
			}
			return eResurrectItem.Diamond;
		}
		else
		{
			return eResurrectItem.Item;
		}
	}

	/// <summary>
	/// A count above m_usMaxCount gives null. Otherwise the result is the first entry in file order
	/// whose m_usLower is at least count. For example, entries with lower bounds 2 and 5 and count
	/// 3 give the second entry, and count 6 finds none and gives null.
	/// </summary>
	public CResurrectData GetResurrectData(eCampaignType campaignType, ushort count)
	{
		CResurrect resurrect = this.GetResurrect(campaignType);
		if (resurrect == null)
		{
			return null;
		}
		if (count > resurrect.m_usMaxCount)
		{
			UnityEngine.Debug.Log("复活次数已用完");
			return null;
		}
		for (int i = 0; i < resurrect.m_resurrectDataList.Count; i++)
		{
			if (resurrect.m_resurrectDataList[i].m_usLower >= count)
			{
				return resurrect.m_resurrectDataList[i];
			}
		}
		return null;
	}

	public CResurrect GetResurrect(eCampaignType campaignType)
	{
		if (!this.m_resurrectDic.ContainsKey(campaignType))
		{
			return null;
		}
		return this.m_resurrectDic[campaignType];
	}

	/// <summary>
	/// Each top-level element resets and refills m_worldBoss, so the last element's data is what
	/// remains.
	/// </summary>
	internal void LoadWorldBossConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "WorldBoss.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_worldBoss.m_challengeDataList = new List<CChallengeData>();
			this.m_worldBoss.m_encourageDataDic = new Dictionary<byte, CEncourageData>();
			this.m_worldBoss.m_usSceneID = cXMLItemChild.asUShort("SceneID");
			this.m_worldBoss.m_sIntroduction = cXMLItemChild.asString("StartInfo");
			this.m_worldBoss.m_fNoticeTime = cXMLItemChild.asFloat("Notice");
			this.m_worldBoss.m_startList = cXMLItemChild.asByteList("Start", ',');
			this.m_worldBoss.m_fDurationTime = cXMLItemChild.asFloat("Duration");
			this.m_worldBoss.m_btEncourageCount = cXMLItemChild.asByte("EncouragedCap");
			this.m_worldBoss.m_worldBossID = cXMLItemChild.asUInt("WorldBossID");
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				if (cXMLItemChild2.Tag == "Challenge")
				{
					CChallengeData cChallengeData = new CChallengeData();
					// Challenge is "upper,lower"; a wrong length raises a UAssert and stops the
					// load.
					ushort[] array = cXMLItemChild2.asUShortArray("Challenge", ',');
					if (array.Length != 2)
					{
						UAssert.Assert(false, "策划", new string[]
						{
							"Challenge Error!"
						});
						return;
					}
					cChallengeData.m_usUpper = array[0];
					cChallengeData.m_usLower = array[1];
					cChallengeData.m_fCountdown = cXMLItemChild2.asFloat("ChallengeCD");
					// ChallengeCost is "coinType,amount", read through GetSCoin.
					cChallengeData.m_coin = new SCoin(this.GetSCoin(cXMLItemChild2.asUIntArray("ChallengeCost", ',')));
					array = null;
					this.m_worldBoss.m_challengeDataList.Add(cChallengeData);
				}
				if (cXMLItemChild2.Tag == "Encouraged")
				{
					CEncourageData cEncourageData = new CEncourageData();
					cEncourageData.attChangeDic = new Dictionary<byte, CSkillConfig.CAttributeChange>();
					cEncourageData.m_btIndex = cXMLItemChild2.asByte("Encouraged");
					cEncourageData.m_coin = new SCoin(this.GetSCoin(cXMLItemChild2.asUIntArray("EncouragedCost", ',')));
					// EncouragedBUFF uses the same "attribute,value,percent,lifetime" format as
					// GetBUFF, with the same duplicate check.
					string[] array2 = cXMLItemChild2.asString("EncouragedBUFF").Split(new char[]
					{
						'|'
					});
					for (int i = 0; i < array2.Length; i++)
					{
						string[] array3 = array2[i].Split(new char[]
						{
							','
						});
						CSkillConfig.CAttributeChange cAttributeChange = new CSkillConfig.CAttributeChange();
						byte key = byte.Parse(array3[0]);
						cAttributeChange.fValue = float.Parse(array3[1]);
						cAttributeChange.bPercent = bool.Parse(array3[2]);
						cAttributeChange.fLifeTime = float.Parse(array3[3]);
						if (cEncourageData.attChangeDic.ContainsKey(key))
						{
							UAssert.Assert(false, "策划", new string[]
							{
								"属性相同"
							});
							return;
						}
						cEncourageData.attChangeDic.Add(key, cAttributeChange);
					}
					array2 = null;
					this.m_worldBoss.m_encourageDataDic.Add(cEncourageData.m_btIndex, cEncourageData);
				}
			}
		}
	}

	/// <summary>
	/// Expects exactly [coinType, amount]. Any other length raises a UAssert and returns
	/// default(SCoin).
	/// </summary>
	public SCoin GetSCoin(uint[] itemArray)
	{
		if (itemArray.Length != 2)
		{
			UAssert.Assert(false, "策划", new string[]
			{
				"itemArray Length Error!"
			});
			return default(SCoin);
		}
		return new SCoin((CAccountData.eCoinType)itemArray[0], itemArray[1]);
	}

	/// <summary>
	/// Each top-level element is a player-level band with its last-hit rewards and its rank
	/// rewards.
	/// </summary>
	internal void LoadWorldBossRewardConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "WorldBossReward.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			CWorldBossReward cWorldBossReward = new CWorldBossReward();
			cWorldBossReward.m_lastRewardList = new List<SItemCountInfo>();
			cWorldBossReward.m_worldBossRewardDataList = new List<CWorldBossRewardData>();
			// Level is "upper,lower"; a wrong length raises a UAssert and stops the load.
			ushort[] array = cXMLItemChild.asUShortArray("Level", ',');
			if (array.Length != 2)
			{
				UAssert.Assert(false, "策划", new string[]
				{
					"ChallengeCost Error!"
				});
				return;
			}
			cWorldBossReward.m_usLevelUpper = array[0];
			cWorldBossReward.m_usLevelLower = array[1];
			// LastRewards and RankingsRewards are '|' lists of "item,count" pairs separated by a
			// comma.
			string[] array2 = cXMLItemChild.asString("LastRewards").Split(new char[]
			{
				'|'
			});
			for (int i = 0; i < array2.Length; i++)
			{
				string[] array3 = array2[i].Split(new char[]
				{
					','
				});
				SItemCountInfo item = new SItemCountInfo();
				item.usItemId = ushort.Parse(array3[0]);
				item.usCount = ushort.Parse(array3[1]);
				cWorldBossReward.m_lastRewardList.Add(item);
			}
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CWorldBossRewardData cWorldBossRewardData = new CWorldBossRewardData();
				cWorldBossRewardData.m_itemCountInfoList = new List<SItemCountInfo>();
				array = cXMLItemChild2.asUShortArray("Rank", ',');
				if (array.Length != 2)
				{
					UAssert.Assert(false, "策划", new string[]
					{
						"ChallengeCost Error!"
					});
					return;
				}
				cWorldBossRewardData.m_usRankUpper = array[0];
				cWorldBossRewardData.m_usRankLower = array[1];
				array2 = cXMLItemChild2.asString("RankingsRewards").Split(new char[]
				{
					'|'
				});
				for (int j = 0; j < array2.Length; j++)
				{
					string[] array4 = array2[j].Split(new char[]
					{
						','
					});
					SItemCountInfo item2 = new SItemCountInfo();
					item2.usItemId = ushort.Parse(array4[0]);
					item2.usCount = ushort.Parse(array4[1]);
					cWorldBossRewardData.m_itemCountInfoList.Add(item2);
				}
				cWorldBossReward.m_worldBossRewardDataList.Add(cWorldBossRewardData);
			}
			array2 = null;
			this.m_worldBossRewardList.Add(cWorldBossReward);
		}
	}

	/// <summary>
	/// Fills the guild settings from each top-level element; its children are guild levels.
	/// </summary>
	internal void LoadGuildConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "Guild.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_guildData.m_foundNeed = new SCoin(this.GetSCoin(cXMLItemChild.asUIntArray("Found", ',')));
			this.m_guildData.m_fLeaveCD = cXMLItemChild.asFloat("LeaveCD");
			// AuctionStart, a byte, and AuctionEnd, a float, go into one SLaunchTimer.
			this.m_guildData.m_auctionLaunch = new SLaunchTimer(cXMLItemChild.asByte("AuctionStart"), cXMLItemChild.asFloat("AuctionEnd"));
			this.m_guildData.m_metallurgyIcon = cXMLItemChild.asByte_StringDic("Picture", '|', ',');
            this.m_guildData.EmblemList = cXMLItemChild.asStringList("EmblemID", '|');
			this.m_guildData.m_guildDataDic = new Dictionary<byte, CGuildData>();
			this.m_guildData.m_btLevelLock = cXMLItemChild.asByte("LevelLock");
			this.m_guildData.m_WelfarContributionNeed = cXMLItemChild.asUInt("WelfarContribution");
			this.m_guildData.m_GuildWarUnlock = cXMLItemChild.asUShort("GuildWarUnlock");
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CGuildData cGuildData = new CGuildData();
				cGuildData.m_btGuildLevel = cXMLItemChild2.asByte("LegionLevel");
				cGuildData.m_uiNeedGuildExp = cXMLItemChild2.asUInt("LegionExp");
				cGuildData.m_usNeedMembers = cXMLItemChild2.asUShort("LegionMembers");
				cGuildData.m_usOfficerNum = cXMLItemChild2.asUShort("OfficerNum");
				cGuildData.m_btMetallurgyLevel = cXMLItemChild2.asByte("MetallurgyLevelCap");
				cGuildData.m_suppressUnlockList = cXMLItemChild2.asUShortList("SuppressUnlock", '|');
				cGuildData.m_exploreList = cXMLItemChild2.asUShortList("Explore", '|');
				// GuildSkill is "skill=level|...".
				string[] array = cXMLItemChild2.asStringArray("GuildSkill", '|');
				for (int i = 0; i < array.Length; i++)
				{
					string[] array2 = array[i].Split(new char[]
					{
						'='
					});
					byte key = byte.Parse(array2[0]);
					byte value = byte.Parse(array2[1]);
					cGuildData.m_skillDic.Add(key, value);
				}
				// A repeated guild level raises a UAssert and stops the load.
				if (this.m_guildData.m_guildDataDic.ContainsKey(cGuildData.m_btGuildLevel))
				{
					UAssert.Assert(false, "策划", new string[]
					{
						"CGuildData 重复的key!" + cGuildData.m_btGuildLevel
					});
					return;
				}
				this.m_guildData.m_guildDataDic.Add(cGuildData.m_btGuildLevel, cGuildData);
			}
		}
	}

	/// <summary>
	/// Picks the CGuildDonate subclass by type and passes all arguments through. An unknown type
	/// raises a UAssert and gives null.
	/// </summary>
	public CGuildDonate GetGuildDonate(eDonateType type, string donateName, uint legionReward, SCoin personReward, uint metallurgyReward, SCoin consume, byte count, string icon, Dictionary<byte, ushort> dic)
	{
		switch (type)
		{
		case eDonateType.Primary:
			return new CGuildDonatePrimary(donateName, legionReward, personReward, metallurgyReward, consume, count, icon, dic);
		case eDonateType.Intermediate:
			return new CGuildDonateIntermediate(donateName, legionReward, personReward, metallurgyReward, consume, count, icon, dic);
		case eDonateType.Advanced:
			return new CGuildDonateAdvanced(donateName, legionReward, personReward, metallurgyReward, consume, count, icon, dic);
		}
		UAssert.Assert(false, "策划", new string[]
		{
			"没有这个类型" + type
		});
		return null;
	}

	/// <summary>
	/// Reads one guild skill per row and indexes it by skill ID and by skill type.
	/// </summary>
	internal void LoadGuildSkillConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			GuildSkillData guildSkillData = new GuildSkillData();
			guildSkillData.usSkillID = csvReader[0].asUShort();
			guildSkillData.usSkillLevel = csvReader[1].asUShort();
			guildSkillData.usSkillType = csvReader[2].asUShort();
			guildSkillData.strSkillName = csvReader[3].asString();
			guildSkillData.uilCostActivity = csvReader[4].asUInt();
			// Column 5 is "attributeId=value", or "NULL" for none.
			string a = csvReader[5].asString();
			if (a != "NULL")
			{
				string[] array = a.Split(new char[]
				{
					'='
				});
				guildSkillData.usSkillAttId = (ushort)Convert.ToInt32(array[0]);
				guildSkillData.uiSkillAttNum = (ushort)Convert.ToInt32(array[1]);
			}
			guildSkillData.strSkillIcon = csvReader[6].asString();
			List<GuildSkillData> list = null;
			// The type list gains the row only if no skill with the same ID is already in it, so
			// it holds one entry per skill ID.
			if (this.m_dicGuildTypeSkillData.TryGetValue(guildSkillData.usSkillType, out list))
			{
				bool flag = false;
				for (int i = 0; i < list.Count; i++)
				{
					if ((int)guildSkillData.usSkillID == (int)list[i].usSkillID)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					list.Add(guildSkillData);
					this.m_dicGuildTypeSkillData[guildSkillData.usSkillType] = list;
				}
			}
			else
			{
				list = new List<GuildSkillData>();
				list.Add(guildSkillData);
				this.m_dicGuildTypeSkillData[guildSkillData.usSkillType] = list;
			}
			this.m_dicGuildSkillData.Add(guildSkillData.usSkillID, guildSkillData);
		}
	}

	public SCoin GetCreateGuildNeed()
	{
		return this.m_guildData.m_foundNeed;
	}

	public Dictionary<eDonateType, CGuildDonate> GetGuildDonateDic()
	{
		return this.m_DonateDic;
	}

	public CGuildSuppress GetGuildSuppress()
	{
		return this.m_suppress;
	}

	public CGuildExploration GetGuildExploration()
	{
		return this.m_guildExploration;
	}

	/// <summary>
	/// Returns a new list of the explorations whose required guild level is at most level, in file
	/// order.
	/// </summary>
	public List<CExplorationData> GetExplorationData(byte level)
	{
		List<CExplorationData> list = new List<CExplorationData>();
		for (int i = 0; i < this.m_guildExploration.m_explorationDataList.Count; i++)
		{
			if (this.m_guildExploration.m_explorationDataList[i].btGuildLevel <= level)
			{
				list.Add(this.m_guildExploration.m_explorationDataList[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns a new list of the suppression fights whose required guild level is at most level, in
	/// file order.
	/// </summary>
	public List<CGuildSuppressData> GetCurrentFight(byte level)
	{
		List<CGuildSuppressData> list = new List<CGuildSuppressData>();
		for (int i = 0; i < this.m_suppress.m_guildSuppressDataList.Count; i++)
		{
			if (this.m_suppress.m_guildSuppressDataList[i].m_btGuildLevel <= level)
			{
				list.Add(this.m_suppress.m_guildSuppressDataList[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// Each top-level element gives the alchemy names; its children are levels, and their children
	/// are the items unlocked at that level.
	/// </summary>
	public void LoadMetallurgyInfo(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "AlchemyStudio.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_metallurgy.nameDic = cXMLItemChild.asByte_StringDic("Name", '|', ',');
			this.m_metallurgy.dataDic = new Dictionary<byte, CMetallurgyData>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CMetallurgyData cMetallurgyData = new CMetallurgyData();
				cMetallurgyData.btLevel = cXMLItemChild2.asByte("Level");
				cMetallurgyData.uiNeedExp = cXMLItemChild2.asUInt("Exp");
				cMetallurgyData.dataList = new List<CMetallurgyDataInfo>();
				CXMLItemChild cXMLItemChild3 = null;
				while (cXMLItemChild2.TryGetChild(out cXMLItemChild3))
				{
					CMetallurgyDataInfo cMetallurgyDataInfo = new CMetallurgyDataInfo();
					cMetallurgyDataInfo.usID = cXMLItemChild3.asUShort("ID");
					cMetallurgyDataInfo.btType = cXMLItemChild3.asByte("Type");
					cMetallurgyDataInfo.sDesc = cXMLItemChild3.asString("Introduction");
					cMetallurgyDataInfo.sIcon = cXMLItemChild3.asString("Icon");
					cMetallurgyData.dataList.Add(cMetallurgyDataInfo);
				}
				this.m_metallurgy.dataDic.Add(cMetallurgyData.btLevel, cMetallurgyData);
			}
		}
	}

	/// <summary>
	/// An unknown level raises a UAssert and returns a new, empty CMetallurgyData instead of null.
	/// </summary>
	public CMetallurgyData GetMetallurgy(byte id)
	{
		if (!this.m_metallurgy.dataDic.ContainsKey(id))
		{
			UAssert.Assert(false, "策划", new string[]
			{
				"CMetallurgy not find key " + id
			});
			return new CMetallurgyData();
		}
		return this.m_metallurgy.dataDic[id];
	}

	/// <summary>
	/// An unknown donation type raises a UAssert and gives null.
	/// </summary>
	public CGuildDonate GetGuildDonate(eDonateType donateType)
	{
		if (!this.m_DonateDic.ContainsKey(donateType))
		{
			UAssert.Assert(false, "策划", new string[]
			{
				"GuildDonate not find key " + donateType
			});
			return null;
		}
		return this.m_DonateDic[donateType];
	}

	/// <summary>
	/// Each row replaces m_cityData, so the last row is what remains.
	/// </summary>
	internal void LoadLordOfCityConfigConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		string text = string.Empty;
		string[] array = null;
		while (csvReader.Next)
		{
			CCityData cCityData = new CCityData();
			cCityData.CultCostTime = csvReader[0].asUShort();
			cCityData.MaxCultCount = csvReader[1].asUShort();
			cCityData.MaxChallengeCount = csvReader[2].asUShort();
			cCityData.VoteGoldCount = csvReader[3].asUShort();
			cCityData.CultGoldCount = csvReader[4].asUShort();
			cCityData.LoadDiamondCount = csvReader[5].asUShort();
			cCityData.LoadGoldCount = csvReader[6].asUShort();
			cCityData.MutePlayerMaxCount = csvReader[7].asUShort();
			cCityData.MuteTimeList = csvReader[8].asUShortList('|');
			cCityData.MonsterID = csvReader[9].asUInt();
			cCityData.VoteLimitTime = csvReader[10].asUInt();
			cCityData.UpdateLoadTime = csvReader[11].asUInt();
			cCityData.UpdateLoadDay = csvReader[12].asUInt();
			text = csvReader[13].asString();
			array = text.Split(new char[]
			{
				','
			});
			// Position, rotation and scale each need at least three comma parts; fewer leave the
			// default vector.
			if (array.Length >= 3)
			{
				cCityData.LordPosition = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
			}
			text = csvReader[14].asString();
			array = text.Split(new char[]
			{
				','
			});
			if (array.Length >= 3)
			{
				cCityData.LordRotation = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
			}
			text = csvReader[15].asString();
			array = text.Split(new char[]
			{
				','
			});
			if (array.Length >= 3)
			{
				cCityData.LordScale = new Vector3(float.Parse(array[0]), float.Parse(array[1]), float.Parse(array[2]));
			}
			cCityData.LordFightSceneId = csvReader[16].asUInt();
			cCityData.LordTitleId = csvReader[17].asByte();
			cCityData.UnlockLevel = csvReader[18].asByte();
			this.m_cityData = cCityData;
		}
	}

	/// <summary>
	/// Each top-level element refills m_suppress. Rewards are '|' lists of "item,count", and a pair
	/// of another size raises a UAssert and stops the load.
	/// </summary>
	internal void LoadGuildBossInfoConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "GuildBOSSInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_suppress.m_btSceneType = cXMLItemChild.asByte("type");
			this.m_suppress.m_uiNeed = cXMLItemChild.asUInt("Contribution");
			this.m_suppress.m_sName = cXMLItemChild.asString("Name");
			this.m_suppress.m_sDescribe = cXMLItemChild.asString("Describe");
			this.m_suppress.m_guildSuppressDataList = new List<CGuildSuppressData>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CGuildSuppressData cGuildSuppressData = new CGuildSuppressData();
				cGuildSuppressData.legionReward = new List<SItemCountInfo>();
				cGuildSuppressData.PresonReward = new List<SItemCountInfo>();
				cGuildSuppressData.m_usSceneID = cXMLItemChild2.asUShort("ID");
				cGuildSuppressData.m_usMonsterID = cXMLItemChild2.asUShort("MonsterID");
				cGuildSuppressData.m_btCount = cXMLItemChild2.asByte("Count");
				cGuildSuppressData.m_btGuildLevel = cXMLItemChild2.asByte("GuildLevel");
				cGuildSuppressData.m_sIcon = cXMLItemChild2.asString("PictureId");
				string[] array = cXMLItemChild2.asStringArray("LegionReward", '|');
				for (int i = 0; i < array.Length; i++)
				{
					string[] array2 = array[i].Split(new char[]
					{
						','
					});
					if (array2.Length != 2)
					{
						UAssert.Assert(false, "策划", new string[]
						{
							"LegionReward length Error"
						});
						return;
					}
					SItemCountInfo item = new SItemCountInfo
					{
						usItemId = ushort.Parse(array2[0]),
						usCount = ushort.Parse(array2[1])
					};
					cGuildSuppressData.legionReward.Add(item);
				}
				array = cXMLItemChild2.asStringArray("PersonReward", '|');
				for (int j = 0; j < array.Length; j++)
				{
					string[] array3 = array[j].Split(new char[]
					{
						','
					});
					if (array3.Length != 2)
					{
						UAssert.Assert(false, "策划", new string[]
						{
							"PresonReward length Error"
						});
						return;
					}
					SItemCountInfo item2 = new SItemCountInfo
					{
						usItemId = ushort.Parse(array3[0]),
						usCount = ushort.Parse(array3[1])
					};
					cGuildSuppressData.PresonReward.Add(item2);
				}
				this.m_suppress.m_guildSuppressDataList.Add(cGuildSuppressData);
			}
		}
	}

	/// <summary>
	/// Each top-level element refills m_guildExploration, and its children are the exploration
	/// stages.
	/// </summary>
	internal void LoadDiscoveryInfoConfig(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "DiscoveryInfo.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			this.m_guildExploration.m_btSceneType = cXMLItemChild.asByte("type");
			this.m_guildExploration.m_uiNeed = cXMLItemChild.asUInt("Contribution");
			this.m_guildExploration.m_sName = cXMLItemChild.asString("Name");
			this.m_guildExploration.m_sDescribe = cXMLItemChild.asString("Describe");
			this.m_guildExploration.m_explorationDataList = new List<CExplorationData>();
			CXMLItemChild cXMLItemChild2 = null;
			while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
			{
				CExplorationData cExplorationData = new CExplorationData();
				cExplorationData.usSceneID = cXMLItemChild2.asUShort("ID");
				cExplorationData.sIcon = cXMLItemChild2.asString("PictureId");
				cExplorationData.sName = cXMLItemChild2.asString("Name");
				cExplorationData.btGuildLevel = cXMLItemChild2.asByte("GuildLevel");
				cExplorationData.sDescribe = cXMLItemChild2.asString("Introduction");
				cExplorationData.btCount = cXMLItemChild2.asByte("ExplorationCount");
				this.m_guildExploration.m_explorationDataList.Add(cExplorationData);
			}
		}
	}

	internal void LoadSkyCityConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CSkyCityInfo cSkyCityInfo = new CSkyCityInfo();
			cSkyCityInfo.usSceneID = csvReader[0].asUShort();
			cSkyCityInfo.strIcon = csvReader[1].asString();
			cSkyCityInfo.uiFightability = csvReader[2].asUInt();
			cSkyCityInfo.usEnergy = csvReader[3].asUShort();
			// Column 4 is "item=count|...", and only the item IDs, the dictionary keys, are kept.
			Dictionary<ushort, ushort> dictionary = csvReader[4].asUShort_UShortDic('|', '=');
			cSkyCityInfo.AwardList = new List<ushort>(dictionary.Keys);
			cSkyCityInfo.usCount = csvReader[5].asUShort();
			cSkyCityInfo.strDes = csvReader[6].asString();
			cSkyCityInfo.usGiftID = csvReader[7].asUShort();
			cSkyCityInfo.WingList = csvReader[8].asUShortList('|');
			cSkyCityInfo.BuyCountType = (eBuyCountType)csvReader[9].asByte();
			this.m_SkyCityDic.Add(cSkyCityInfo.usSceneID, cSkyCityInfo);
		}
	}

	/// <summary>
	/// Scene 0 is silent when missing; other missing scenes are logged.
	/// </summary>
	public CSkyCityInfo GetSkyInfo(ushort sceneid)
	{
		CSkyCityInfo result;
		if (this.m_SkyCityDic.TryGetValue(sceneid, out result))
		{
			return result;
		}
		if (sceneid != 0)
		{
			UnityEngine.Debug.LogError("没有找到天空之城的id：" + sceneid);
		}
		return null;
	}

	/// <summary>
	/// Reads one wing per row, keyed by wing ID.
	/// </summary>
	internal void LoadWingConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CWingInfo cWingInfo = new CWingInfo();
			cWingInfo.usID = csvReader[0].asUShort();
			cWingInfo.strName = csvReader[1].asString();
			cWingInfo.usModelID = csvReader[2].asUShort();
			cWingInfo.vPos = csvReader[3].asVector3(',');
			cWingInfo.vRot = csvReader[4].asVector3(',');
			cWingInfo.btScl = csvReader[5].asByte();
			cWingInfo.btType = csvReader[8].asByte();
			cWingInfo.AttributeDic = csvReader[6].asAttr_FloatDic('|', '=');
			// Column 7 is "coinType=price" or "NULL". A malformed price logs and skips the wing
			// row.
			string a = csvReader[7].asString();
			if (a != "NULL")
			{
				string[] array = a.Split(new char[]
				{
					'='
				});
				if (array.Length != 2)
				{
					UnityEngine.Debug.Log("羽翼表格价格配错了");
					continue;
				}
				cWingInfo.btCoinType = byte.Parse(array[0]);
				cWingInfo.uiPrice = uint.Parse(array[1]);
			}
			this.m_WingDic.Add(cWingInfo.usID, cWingInfo);
		}
	}

	/// <summary>
	/// Appends to the same list that LoadAbattoirRewardInfo fills.
	/// </summary>
	internal void LoadAbattoirRewardConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			AbattoirAwark abattoirAwark = new AbattoirAwark();
			abattoirAwark.Limit1 = csvReader[0].asUInt();
			abattoirAwark.Limit2 = csvReader[1].asUInt();
			abattoirAwark.Gold = csvReader[2].asUInt();
			abattoirAwark.Gem = csvReader[3].asUInt();
			abattoirAwark.ItemDic = csvReader[4].asUShort_UShortDic('|', '=');
			this.m_abattorirAwarkList.Add(abattoirAwark);
		}
	}

	/// <summary>
	/// Each row replaces m_CAbattoirInfoData, so the last row is what remains.
	/// </summary>
	internal void LoadAbattoirInfoConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CAbattoirInfoData cAbattoirInfoData = new CAbattoirInfoData();
			cAbattoirInfoData.StartTime = csvReader[0].asByte();
			cAbattoirInfoData.EndTime = csvReader[1].asByte();
			cAbattoirInfoData.Count = csvReader[2].asByte();
			cAbattoirInfoData.RewardDate = csvReader[3].asByte();
			cAbattoirInfoData.RewardTime = csvReader[4].asByte();
			cAbattoirInfoData.ResetDate = csvReader[5].asByte();
			cAbattoirInfoData.ResetTime = csvReader[6].asByte();
			cAbattoirInfoData.VictoryPoints = csvReader[7].asUInt();
			cAbattoirInfoData.MaxWinningPoints = csvReader[8].asUInt();
			cAbattoirInfoData.MaxEndWinningPoints = csvReader[9].asUInt();
			cAbattoirInfoData.MatchingTime = csvReader[10].asUShort();
			cAbattoirInfoData.MatchingSounce = csvReader[11].asUShort();
			cAbattoirInfoData.FailurePoints = csvReader[12].asUShort();
			cAbattoirInfoData.CompensationPoints = csvReader[13].asUShort();
			cAbattoirInfoData.LevelLock = csvReader[14].asByte();
			this.m_CAbattoirInfoData = cAbattoirInfoData;
		}
	}

	/// <summary>
	/// Thresholds are kept in file order for GetAllEquipRefineLevel.
	/// </summary>
	internal void LoadEquipEffectConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			EquipEffectInfo equipEffectInfo = new EquipEffectInfo();
			equipEffectInfo.RefineLevel = csvReader[0].asByte();
			equipEffectInfo.Introduction = csvReader[1].asString();
			this.m_EquipEffectList.Add(equipEffectInfo);
		}
	}

	/// <summary>
	/// Rows are grouped by item ID in file order. GetEquipRefineInfo indexes that order, and
	/// GetCurrentEquipMaxRefine takes its last entry.
	/// </summary>
	internal void LoadEquipRefineConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			EquipRefineInfo equipRefineInfo = new EquipRefineInfo();
			equipRefineInfo.ItemId = csvReader[0].asUInt();
			equipRefineInfo.RefineLevel = csvReader[1].asByte();
			string text = csvReader[2].asString();
			// An empty or "NULL" cell gives an empty RefineAttDic; ShowAttDic below is set only
			// when its cell has a value.
			if (!string.IsNullOrEmpty(text) && string.Compare("NULL", text) != 0)
			{
				equipRefineInfo.RefineAttDic = csvReader[2].asAttr_FloatDic('|', '=');
			}
			else
			{
				equipRefineInfo.RefineAttDic = new Dictionary<eAttribute, float>();
			}
			equipRefineInfo.needItemID = csvReader[3].asUInt();
			equipRefineInfo.EachMaterials = csvReader[4].asUInt();
			equipRefineInfo.BarMax = csvReader[5].asUShort();
			string text2 = csvReader[6].asString();
			if (!string.IsNullOrEmpty(text2) && string.Compare("NULL", text2) != 0)
			{
				equipRefineInfo.ShowAttDic = csvReader[6].asAttr_FloatDic('|', '=');
			}
			if (!this._equipRefineInfo.ContainsKey(equipRefineInfo.ItemId))
			{
				List<EquipRefineInfo> list = new List<EquipRefineInfo>();
				list.Add(equipRefineInfo);
				this._equipRefineInfo.Add(equipRefineInfo.ItemId, list);
			}
			else
			{
				this._equipRefineInfo[equipRefineInfo.ItemId].Add(equipRefineInfo);
			}
		}
	}

	internal void LoadEquipLevelConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			EquipLevelInfo equipLevelInfo = new EquipLevelInfo();
			equipLevelInfo.ItemId = csvReader[0].asUShort();
			equipLevelInfo.Level = csvReader[1].asByte();
			equipLevelInfo.attributeDic = csvReader[2].asAttr_FloatDic('|', '=');
			equipLevelInfo.Gold = csvReader[3].asUInt();
		}
	}

	/// <summary>
	/// Number of levels at (type, point). A missing type or point logs and gives 0.
	/// </summary>
	public int GetBloodMaxCount(byte type, byte point)
	{
		if (!this.m_Blood.ContainsKey(type))
		{
			UnityEngine.Debug.LogError("type is none");
			return 0;
		}
		if (!this.m_Blood[type].ContainsKey(point))
		{
			UnityEngine.Debug.LogError("point is none");
			return 0;
		}
		return this.m_Blood[type][point].Count;
	}

	/// <summary>
	/// Three-level lookup; the first missing level is logged and gives null.
	/// </summary>
	public CBlood GetBlood(byte type, byte point, byte level)
	{
		if (!this.m_Blood.ContainsKey(type))
		{
			UnityEngine.Debug.LogError("type is none");
			return null;
		}
		if (!this.m_Blood[type].ContainsKey(point))
		{
			UnityEngine.Debug.LogError("point is none");
			return null;
		}
		if (!this.m_Blood[type][point].ContainsKey(level))
		{
			UnityEngine.Debug.LogError("level is none");
			return null;
		}
		return this.m_Blood[type][point][level];
	}

	/// <summary>
	/// Reads one task config per row, keyed by task type.
	/// </summary>
	public void LoadTaskConfigInfo(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CTaskConfigInfo cTaskConfigInfo = new CTaskConfigInfo();
			cTaskConfigInfo.btType = csvReader[0].asByte();
			cTaskConfigInfo.strName = csvReader[1].asString();
			cTaskConfigInfo.btTotalCount = csvReader[6].asByte();
			cTaskConfigInfo.uiGold = csvReader[3].asUInt();
			cTaskConfigInfo.uiGem = csvReader[4].asUInt();
			cTaskConfigInfo.btSort = csvReader[7].asByte();
			string text = csvReader[5].asString();
			// Column 5 is "item=count". "0", "NULL" and an empty cell mean no item, and a
			// malformed value logs and stops the load.
			if (text != "0" && text != "NULL" && text != string.Empty)
			{
				string[] array = text.Split(new char[]
				{
					'='
				});
				if (array.Length != 2)
				{
					UnityEngine.Debug.LogError("taskConfig表配错了");
					return;
				}
				cTaskConfigInfo.usItemID = ushort.Parse(array[0]);
				cTaskConfigInfo.usItemCount = ushort.Parse(array[1]);
			}
			this.m_TaskConfigDic.Add(cTaskConfigInfo.btType, cTaskConfigInfo);
		}
	}

	/// <summary>
	/// The enum is cast to byte to match the table key; an unknown type is logged.
	/// </summary>
	public CTaskConfigInfo GetTaskConfig(eTaskType type)
	{
		if (this.m_TaskConfigDic.ContainsKey((byte)type))
		{
			return this.m_TaskConfigDic[(byte)type];
		}
		UnityEngine.Debug.LogError("没找到taskConfig：" + type);
		return null;
	}

	public void LoadActivitySortConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			byte key = csvReader[0].asByte();
			byte value = csvReader[1].asByte();
			this.m_ActivitySortDic.Add(key, value);
		}
	}

	/// <summary>
	/// Returns 255 for an unknown activity.
	/// </summary>
	public byte GetActivitySort(byte id)
	{
		if (this.m_ActivitySortDic.ContainsKey(id))
		{
			return this.m_ActivitySortDic[id];
		}
		UnityEngine.Debug.LogError("没有找到活动排序：" + id);
		return 255;
	}

	/// <summary>
	/// Reads one contract card per row, keyed by card ID.
	/// </summary>
	public void LoadContractConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			ContractData contractData = new ContractData();
			contractData.ID = csvReader[0].asUShort();
			contractData.Name = csvReader[1].asString();
			contractData.IconName = csvReader[2].asString();
			contractData.ActiveTime = csvReader[3].asUInt();
			contractData.Rarity = csvReader[4].asByte();
			contractData.Model = csvReader[5].asUInt();
			contractData.UISize = csvReader[6].asFloat();
			contractData.UIRotationY = csvReader[7].asFloat();
			contractData.LevelCap = csvReader[8].asByte();
			contractData.HeroID = csvReader[9].asUShort();
			contractData.ContractSkill01 = csvReader[10].asUInt();
			contractData.ContractSkill02 = csvReader[11].asUInt();
			contractData.eContractSkill01Name = csvReader[12].asString();
			contractData.eContractSkill01Condition = csvReader[13].asString();
			contractData.ContractSkill03 = csvReader[14].asUInt();
			contractData.eContractSkill03Name = csvReader[15].asString();
			contractData.ContractSkill03Condition = csvReader[16].asString();
			contractData.ContractSkill04 = csvReader[17].asUInt();
			contractData.ContractSkill04Name = csvReader[18].asString();
			contractData.ContractSkill04Condition = csvReader[19].asString();
			contractData.ContractTime = csvReader[20].asUInt();
			contractData.CDTime = csvReader[21].asUInt();
			contractData.PublicCD = csvReader[22].asUInt();
			contractData.MaxContract = csvReader[23].asByte();
			this.m_changeCardDic.Add(contractData.ID, contractData);
		}
	}

	/// <summary>
	/// Unknown card IDs are logged and give null.
	/// </summary>
	public ContractData GetContractInfo(ushort cardID)
	{
		ContractData result = null;
		if (this.m_changeCardDic.TryGetValue(cardID, out result))
		{
			return result;
		}
		UnityEngine.Debug.LogError("变身卡没有找到：" + cardID);
		return null;
	}

	/// <summary>
	/// Rows are grouped by card ID in file order.
	/// </summary>
	public void LoadContractAttributeConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			ContractAttributeData contractAttributeData = new ContractAttributeData();
			contractAttributeData.ID = csvReader[0].asUShort();
			contractAttributeData.Level = csvReader[1].asByte();
			contractAttributeData.BaseAttributeDic = csvReader[2].asByte_UShortDic('|', '=');
			contractAttributeData.ExtraAttributeDic = csvReader[3].asByte_UShortDic('|', '=');
			contractAttributeData.Force = csvReader[4].asUInt();
			contractAttributeData.LevelUpExp = csvReader[5].asUInt();
			contractAttributeData.ContractCost = csvReader[6].asUInt();
			contractAttributeData.EnhanceExp = csvReader[7].asUInt();
			if (!this.m_changeCardAttributeDic.ContainsKey((uint)contractAttributeData.ID))
			{
				List<ContractAttributeData> list = new List<ContractAttributeData>();
				list.Add(contractAttributeData);
				this.m_changeCardAttributeDic.Add((uint)contractAttributeData.ID, list);
			}
			else
			{
				this.m_changeCardAttributeDic[(uint)contractAttributeData.ID].Add(contractAttributeData);
			}
		}
	}

	/// <summary>
	/// Works only while fileName is "PlotTask.txt". It appends the file name and str to a fixed
	/// file path when str contains a character from the ideograph range in the pattern.
	/// </summary>
	public void ReadText(string str)
	{
		if (!this.fileName.Equals("PlotTask.txt"))
		{
			return;
		}
		FileStream stream = new FileStream("E:/Hit.txt", FileMode.Append);
		StreamWriter sw = new StreamWriter(stream);
		// The class [一-龥] matches one character from U+4E00 to U+9FA5, so a single such ideograph
		// anywhere in str is enough.
		Regex regex = new Regex("[一-龥]");
		if (regex.IsMatch(str))
		{
			sw.WriteLine(this.fileName + "=" + str);
		}
		sw.Flush();
		sw.Close();
	}

	/// <summary>
	/// Unknown suits are logged and give null.
	/// </summary>
	public Dictionary<byte, Dictionary<eAttribute, float>> GetSuitDic(ushort suitID)
	{
		if (!this.m_equipSuitDic.ContainsKey(suitID))
		{
			UnityEngine.Debug.LogError("套装没有找到 : " + suitID);
			return null;
		}
		return this.m_equipSuitDic[suitID];
	}

	/// <summary>
	/// Returns the attributes of one tier, chosen by piece count. A missing suit or tier gives
	/// null, and the tier miss is logged here.
	/// </summary>
	public Dictionary<eAttribute, float> GetEquipSuitInfo(ushort suitID, byte count)
	{
		Dictionary<byte, Dictionary<eAttribute, float>> suitDic = this.GetSuitDic(suitID);
		if (suitDic == null)
		{
			return null;
		}
		if (!suitDic.ContainsKey(count))
		{
			UnityEngine.Debug.LogError("套装没有找到：" + suitID + " " + count);
			return null;
		}
		return suitDic[count];
	}

	/// <summary>
	/// Elements tagged "config" are skipped. The others become attribute sets with per-attribute
	/// value ranges and color bands.
	/// </summary>
	public void LoadEquipRandAttribute(string WwwContext)
	{
		CXMLReaderWrapper cXMLReaderWrapper = new CXMLReaderWrapper(WwwContext, "EquipRandAttribute.xml");
		CXMLItemChild cXMLItemChild = null;
		while (cXMLReaderWrapper.TryGetChild(out cXMLItemChild))
		{
			if (cXMLItemChild.Tag != "config")
			{
				CEquipRandAttInfo cEquipRandAttInfo = new CEquipRandAttInfo();
				cEquipRandAttInfo.btCount = cXMLItemChild.asByte("randcount");
				cEquipRandAttInfo.usID = cXMLItemChild.asUShort("id");
				CXMLItemChild cXMLItemChild2 = null;
				while (cXMLItemChild.TryGetChild(out cXMLItemChild2))
				{
					CEquipRandAtt cEquipRandAtt = new CEquipRandAtt();
					cEquipRandAtt.AttType = (eAttribute)cXMLItemChild2.asByte("id");
					cEquipRandAtt.fMax = cXMLItemChild2.asFloat("valuemax");
					cEquipRandAtt.fMin = cXMLItemChild2.asFloat("valuemin");
					CXMLItemChild cXMLItemChild3 = null;
					while (cXMLItemChild2.TryGetChild(out cXMLItemChild3))
					{
						CEquipRandColor item = new CEquipRandColor
						{
							fMax = cXMLItemChild3.asFloat("valuemax"),
							fMin = cXMLItemChild3.asFloat("valuemin"),
							strColor = cXMLItemChild3.asString("color")
						};
						cEquipRandAtt.ColorList.Add(item);
					}
					cEquipRandAttInfo.AttDic.Add(cEquipRandAtt.AttType, cEquipRandAtt);
				}
				this.m_EquipRandAttDic.Add(cEquipRandAttInfo.usID, cEquipRandAttInfo);
			}
		}
	}

	/// <summary>
	/// ID 0 is silent when missing; other missing IDs are logged.
	/// </summary>
	public CEquipRandAttInfo GetEquipRandAttInfo(ushort id)
	{
		CEquipRandAttInfo result;
		if (this.m_EquipRandAttDic.TryGetValue(id, out result))
		{
			return result;
		}
		if (id != 0)
		{
			UnityEngine.Debug.LogError("随机属性信息没有找到：" + id);
		}
		return null;
	}

	/// <summary>
	/// Stores column 2's m_String directly instead of going through asString.
	/// </summary>
	internal void LoadMailConfig(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			ushort key = csvReader[0].asUShort();
			string m_String = csvReader[2].m_String;
			this.m_MailData.Add(key, m_String);
		}
	}

	/// <summary>
	/// ID 0 is silent when missing; other missing IDs are logged.
	/// </summary>
	public CPlotTastInfo GetPlotTaskInfo(ushort id)
	{
		CPlotTastInfo result;
		if (this.m_PlotTaskDic.TryGetValue(id, out result))
		{
			return result;
		}
		if (id != 0)
		{
			UnityEngine.Debug.LogError("剧情任务没有找到ID：" + id);
		}
		return null;
	}

	/// <summary>
	/// ID 0 is silent when missing; other missing IDs are logged.
	/// </summary>
	public CPlotChapterInfo GetPlotChapterInfo(byte id)
	{
		CPlotChapterInfo result;
		if (this.m_PlotChapterDic.TryGetValue(id, out result))
		{
			return result;
		}
		if (id != 0)
		{
			UnityEngine.Debug.LogError("剧情章节信息没有找到ID：" + id);
		}
		return null;
	}

	/// <summary>
	/// For each TextList entry "...=key", writes the whole entry to a fixed file path when
	/// LocalLanguag on the Single instance lacks the key.
	/// </summary>
	public void ceshiTxt()
	{
		FileStream stream = new FileStream("E:/LLL.txt", FileMode.Append);
		StreamWriter streamWriter = new StreamWriter(stream);
		for (int i = 0; i < this.TextList.Count; i++)
		{
			string[] array = this.TextList[i].Split(new char[]
			{
				'='
			});
			if (!Single<GameConfig>.Instance.LocalLanguag.ContainsKey(array[1]))
			{
				streamWriter.WriteLine(this.TextList[i]);
			}
		}
		streamWriter.Flush();
		streamWriter.Close();
	}

	/// <summary>
	/// Adds to m_ForeNoticeDic on the Single instance, keyed by level.
	/// </summary>
	public void LoadForeNoticeInfo(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CForeNoticeInfo cForeNoticeInfo = new CForeNoticeInfo();
			cForeNoticeInfo.btLevel = csvReader[0].asByte();
			cForeNoticeInfo.usUIID = csvReader[1].asUShort();
			Single<GameConfig>.Instance.m_ForeNoticeDic.Add(cForeNoticeInfo.btLevel, cForeNoticeInfo);
		}
	}

	public void LoadAbattoirRewardInfo(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			AbattoirAwark abattoirAwark = new AbattoirAwark();
			abattoirAwark.Limit1 = csvReader[0].asUInt();
			abattoirAwark.Limit2 = csvReader[1].asUInt();
			abattoirAwark.Gold = csvReader[2].asUInt();
			abattoirAwark.Gem = csvReader[3].asUInt();
			abattoirAwark.ItemDic = csvReader[4].asUShort_UShortDic('|', '=');
			this.m_abattorirAwarkList.Add(abattoirAwark);
		}
	}

	/// <summary>
	/// Runs action directly unless the scene's type has a force rule whose IsMeet accepts value. In
	/// that case the message window is raised and action runs from its callback; if
	/// MessageWindow.Instance is null there, action is not run.
	/// </summary>
	public void ComparisonForce(ushort sceneId, uint value, Action action)
	{
		CSceneData sceneInfo = this.GetSceneInfo(sceneId);
		if (this.ForcrDic.ContainsKey(sceneInfo.type))
		{
			if (this.ForcrDic[sceneInfo.type].IsMeet(value))
			{
				Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
				if (MessageWindow.Instance != null)
				{
					MessageWindow.Instance.ComparisonForce(delegate
					{
						if (action != null)
						{
							action();
						}
					});
				}
			}
			else if (action != null)
			{
				action();
			}
		}
		else if (action != null)
		{
			action();
		}
	}

	/// <summary>
	/// Rows are grouped by artifact ID and then forge level; a repeated level for one artifact
	/// throws.
	/// </summary>
	internal void LoadArtifactForge(string WwwContext)
	{
		CSVReader csvReader = new CSVReader(WwwContext, '\t', 2);
		while (csvReader.Next)
		{
			CArtifactForge cArtifactForge = new CArtifactForge();
			cArtifactForge.usId = csvReader[0].asUShort();
			cArtifactForge.btLv = csvReader[1].asByte();
			string text = csvReader[2].asString();
			// "NULL" in columns 2 or 3 leaves AttDic or NeedItem at its default.
			if (text != "NULL")
			{
				cArtifactForge.AttDic = csvReader[2].asAttr_FloatDic('|', '=');
			}
			text = csvReader[3].asString();
			if (text != "NULL")
			{
				cArtifactForge.NeedItem = csvReader[3].asUShort_UShortDic('|', '=');
			}
			cArtifactForge.fLoseLuck = csvReader[4].asFloat();
			cArtifactForge.fMaxLuck = csvReader[5].asFloat();
			cArtifactForge.fDisRate = csvReader[6].asFloat();
			cArtifactForge.fReturnRate = csvReader[11].asFloat();
			cArtifactForge.uiResetCost = csvReader[8].asUInt();
			cArtifactForge.usResetId = csvReader[9].asUShort();
			cArtifactForge.usNextId = csvReader[12].asUShort();
			cArtifactForge.usPreviewId = csvReader[14].asUShort();
			if (!this.m_ArtifactForgeDic.ContainsKey(cArtifactForge.usId))
			{
				Dictionary<byte, CArtifactForge> dictionary = new Dictionary<byte, CArtifactForge>();
				this.m_ArtifactForgeDic.Add(cArtifactForge.usId, dictionary);
			}
			this.m_ArtifactForgeDic[cArtifactForge.usId].Add(cArtifactForge.btLv, cArtifactForge);
		}
	}

	/// <summary>
	/// ID 0 means no pet and returns null silently. Other unknown IDs are logged and give the null
	/// that TryGetValue leaves.
	/// </summary>
	public CPetInfo GetPetInfo(ushort id)
	{
		if (id == 0)
		{
			return null;
		}
		CPetInfo result;
		if (!this.PetInfoDic.TryGetValue(id, out result))
		{
			UnityEngine.Debug.LogError("没有找到宠物信息：" + id);
		}
		return result;
	}

	/// <summary>
	/// Keyed by (pet ID, quality). ID 0 is silent, and other misses are logged and give null.
	/// </summary>
	public CPetAttribute GetPetAttribute(ushort id, byte quality)
	{
		if (id == 0)
		{
			return null;
		}
		CPetAttribute result;
		SPetAttributeKey key = new SPetAttributeKey(id, quality);
		if (!this.PetAttributeDic.TryGetValue(key, out result))
		{
			UnityEngine.Debug.LogError("没有找到宠物属性信息：" + id + " " + quality);
		}
		return result;
	}

	/// <summary>
	/// A slot count of 0 gives a rate of 1, and an unknown count is logged and gives 0.
	/// </summary>
	public float GetPetSkillRate(byte number)
	{
		if (number == 0)
		{
			return 1f;
		}
		CPetSkillRate cPetSkillRate = null;
		if (!this.PetSkillDic.TryGetValue(number, out cPetSkillRate))
		{
			UnityEngine.Debug.LogError("没有找到宠物技能栏开启几率信息：" + number);
			return 0f;
		}
		return cPetSkillRate.fProbability;
	}
}
