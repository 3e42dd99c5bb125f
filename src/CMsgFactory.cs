/*
 * Takes all queued server messages on each update and sends each one, by its type, to a handler
 * that reads the message's fields and refreshes any window that is open. ServerMsgUpdate is one
 * large switch. Many message types share one handler, and sometimes a bool, a campaign type or an
 * activity type passed with it picks the variant. The friend handlers at the end either rebuild or
 * patch the friend maps kept in the CAccountData singleton, then redraw the friend window and the
 * home window when they exist. Every handler reads Msg in sequence, so the order of its Pop calls
 * must match the order of the fields in the message.
 */
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// Goes through the same generic Single&lt;T&gt; holder this file uses for CAccountData,
	/// CNetwork, ActivityMsg and the other managers.
	/// </summary>
	public static CMsgFactory Instance { get { return Single<CMsgFactory>.Instance; } }
	private static MessageWindow.OnOkButton cachedOkHandlerA;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerA;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerB;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerC;

	private static MessageWindow.OnOkButton cachedOkHandlerB;

	public bool m_bIsChangingScene;

	public CMsgFactory()
	{
	}

	/// <summary>
	/// 每个 FixedUpdate 调用: 检查发送等待是否超时, 取出收到的全部消息, 每收到一条就结束等待,
	/// 再按消息号交给读取它的处理函数. 没有处理函数的消息直接丢弃.
	/// </summary>
	public void ServerMsgUpdate()
	{
		// Runs once per call before the loop, so the wait timeout is checked even on frames when
		// no message arrives.
		CMsgPacket.LockTimeUpdate();
		// Fetched once and reused by the many activity cases below, so the switch does not repeat
		// the singleton lookup.
		ActivityMsg act = Single<ActivityMsg>.Instance;
		// PopMsg is called until it returns null, so a single call empties the whole queue rather
		// than handling one message per frame.
		for (CMsg Msg = Single<CNetwork>.Instance.PopMsg(); Msg != null; Msg = Single<CNetwork>.Instance.PopMsg())
		{
			// Runs for every message before the switch, including message types that no case
			// handles.
			CMsgPacket.LockTimeStop();
			// The switch has no default branch, so a type value with no matching case does nothing
			// after the timer call above.
			switch ((eServerPrivate)Msg.GetMsgType())
			{
			case eServerPrivate.MSG_DMBC_ACK_ROLEINFO: Single<CAccountData>.Instance.OnRoleIntroduction(Msg); break;
			case eServerPrivate.MSG_DMBC_ACK_ROLE_DATA: Single<CAccountData>.Instance.Deserialize(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_GET_STARCHEST: Single<CAccountData>.Instance.UpdateChapter(Msg); break;
			case eServerPrivate.MSG_GM2GT_ENTER_CITY: OnEnterCity(Msg); break;
			case eServerPrivate.MSG_SV2C_ENTER_EYESHOT: OnEnterEyeshot(Msg); break;
			case eServerPrivate.MSG_SV2C_ENTER_ECTYPE: OnEnterEctype(Msg); break;
			// These campaign-entry replies, plus the explore and suppress starts further down, all
			// go to LoadingCampaign, which receives the whole message.
			case eServerPrivate.MSG_SV2C_ACK_ENTER_BOSSTOWER: case eServerPrivate.MSG_SV2C_ACK_ENTER_SPIRITWORLD: case eServerPrivate.MSG_SV2C_ACK_ENTER_DARKDOOR:
			case eServerPrivate.MSG_MBC_ACK_ENTER_FALLENNEST: case eServerPrivate.MSG_MBC_ACK_ENTER_GOLDENLAND: case eServerPrivate.MSG_MBC_ACK_ENTER_STORY:
			case eServerPrivate.MSG_MBC_ACK_ENTER_ELEMENTDOOR: case eServerPrivate.MSG_MBC_ACK_ENTER_LIFEWELL: case eServerPrivate.MSG_MBC_ACK_ENTER_TRAP:
			case eServerPrivate.MSG_MBC_ACK_ENTER_STORMEYE: case eServerPrivate.MSG_MBC_ACK_ENTER_LEVELBOSS: case eServerPrivate.MSG_MBC_ACK_CITY_CHALLENGE: LoadingCampaign(Msg); break;
			// The same start reply serves two modes, and the extra byte picks one: eCT_ARMAGEDDON
			// loads that mode, and any other value goes to the big-boss fight handler.
			case eServerPrivate.MSG_MBC_ACK_START_BIGBOSS: if (Msg.GetMsgExtra() == (byte)eCampaignType.eCT_ARMAGEDDON) LoadingArmageddon(Msg); else OnBigBossFight(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_EXPEDITION: LoadingExpedition(Msg); break;
			// The regular and the first-time small gift box replies share a handler, as do the two
			// big-box replies on the next line.
			case eServerPrivate.MSG_SV2C_ACK_SMALL_GIFTBOX: case eServerPrivate.MSG_SV2C_ACK_FIRST_SMALLBOX: OnFirstSmallBox(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_BIG_GIFTBOX: case eServerPrivate.MSG_SV2C_ACK_FIRST_BIGBOX: OnFirstBigBox(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_BOX: OnTimedLottery(Msg); break;
			// Normal, protect-base and senior dungeon finishes share OnFinishEctype.
			case eServerPrivate.MSG_M2GT_FINISH_ECTYPE: case eServerPrivate.MSG_MBC_ACK_FINISH_PROTECT_BASE: case eServerPrivate.MSG_MBC_ACK_FINISH_SENIOR_ECTYPE: OnFinishEctype(Msg); break;
			case eServerPrivate.MSG_M2GT_FINISH_ARENA: OnFinishArena(Msg); break;
			case eServerPrivate.MSG_MGBC_REQ_CREATE_BATTLE_ROOM_1V1: OnCreateBattleRoom(Msg); break;
			case eServerPrivate.MSG_GM_ACK_BATTLE_RESULT_1V1: OnFinishPVP(Msg); break;
			case eServerPrivate.MSG_MB_ACK_ARENA_REPORT: OnGetArenaReports(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_BOSSTOWER_RESULT: OnFinishBossTower(Msg); break;
			case eServerPrivate.MSG_MB_ACK_SWEEP_BOSSTOWER: OnSweepBossTower(Msg); break;
			// Ten different result replies, from spirit world through city challenge, are all
			// handled by OnFinishSpiritWorld.
			case eServerPrivate.MSG_SV2C_ACK_SPIRITWORLD_RESULT: case eServerPrivate.MSG_SV2C_ACK_DARKDOOR_RESULT: case eServerPrivate.MSG_MBC_ACK_FALLENNEST_RESULT:
			case eServerPrivate.MSG_MBC_ACK_GOLDENLAND_RESULT: case eServerPrivate.MSG_MBC_ACK_ELEMENTDOOR_RESULT: case eServerPrivate.MSG_MBC_ACK_LIFEWELL_RESULT:
			case eServerPrivate.MSG_MBC_ACK_TRAP_RESULT: case eServerPrivate.MSG_MBC_ACK_STORMEYE_RESULT: case eServerPrivate.MSG_MBC_ACK_LEVELBOSS_RESULT: case eServerPrivate.MSG_MBC_ACK_CHALLENGE_RESULT: OnFinishSpiritWorld(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SUPPRESS_RESULT: case eServerPrivate.MSG_MBC_ACK_EXPLORE_RESULT: OnFinishGuild(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BIGBOSS_RESULT: OnFinishArmageddon(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EXPEDITION_RESULT: OnFinishExpedition(Msg); break;
			// Dungeon, spirit-world and protect-base sweeps share OnSweepEctype; the expedition
			// sweep has its own handler.
			case eServerPrivate.MSG_MB_ACK_SWEEP_ECTYPE: case eServerPrivate.MSG_MBC_ACK_SWEEP_SPIRITWORLD: case eServerPrivate.MSG_MBC_ACK_SWEEP_PROTECTBASE: OnSweepEctype(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SWEEP_EXPEDITION: OnSweepExpedition(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ENTER_FAM: OnEnterFam(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_PETMINING: OnStartPetMining(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_FINISH_PETMINING: OnFinishPetMining(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_RESURRECTION: OnResurrection(Msg); break;
			case eServerPrivate.MSG_MB_ACK_USE_PETPILL: OnAddPetExp(Msg); break;
			// The message's extra byte is passed to the chat manager as a second argument.
			case eServerPrivate.MSG_SV2C_CHAT: Single<CChatManager>.Instance.Deserialize(Msg, Msg.GetMsgExtra()); break;
			case eServerPrivate.MSG_ACK_TEST: Single<TestManager>.Instance.Get(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_CITYMASTER_DATA: OnCityMasterData(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_CITYMASTER_RANKINFO: OnCityMasterRankInfo(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CITY_WORSHIP: case eServerPrivate.MSG_MBC_ACK_CITY_SALARY: OnCityWorship(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_CITY_VOTE: OnCityVote(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CITY_ROLL: OnCityRoll(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_RANKLIST:
			{
				// 自己的名次, 第一行的名次, 行数, 然后是各行; extra 为排行类型, 4 是限时抽奖积分榜.
				uint uiSelfRank = Msg.PopU32();
				// The three header fields are read before the branch below, so both windows start
				// reading rows from the same position in Msg.
				uint uiIndex = Msg.PopU32();
				ushort usCount = Msg.PopU16();
				// Example: extra equal to RankType_Point goes only to the limited-lottery window;
				// any other rank type goes to RankingWindow with the extra cast to eRankType.
				if (Msg.GetMsgExtra() == (byte)eRankType.RankType_Point)
				{
					// When the window is closed, no rows are read and the header values are
					// dropped.
					if (LimitLotteryWindow.Instance != null)
					{
						// UpdatePlayer receives Msg and runs before the row reader, so anything it
						// pops comes before the rows.
						LimitLotteryWindow.Instance.UpdatePlayer(uiSelfRank, Msg);
						LimitLotteryWindow.Instance.AddReawerScoreRankDic(usCount, Msg);
					}
				}
				else if (RankingWindow.Instance != null)
				{
					// The self rank and the rank type are applied before the rows are refreshed.
					RankingWindow.Instance.UpdatePlayer(uiSelfRank, (eRankType)Msg.GetMsgExtra());
					// uiIndex is passed along with the rows, so the list can start at a rank other
					// than the first.
					RankingWindow.Instance.RefreshRank(usCount, Msg, uiIndex);
				}
				break;
			}
			// Each info reply passes true together with its activity type; the matching bonus
			// replies below pass the same type to GetBonusMsg.
			case eServerPrivate.MSG_MBC_ACK_BATTLEARDOR_INFO: act.ActivityInfo(Msg, true, eRewardActivityType.eBET_BattleArdor); break;
			case eServerPrivate.MSG_MBC_ACK_BATTLEVALUE_EVENT: act.ActivityInfo(Msg, true, eRewardActivityType.eBET_BattleValueBonus); break;
			case eServerPrivate.MSG_MBC_ACK_7DAY_LEVEL_EVENT: act.ActivityInfo(Msg, true, eRewardActivityType.eBET_CRLevelGift); break;
			case eServerPrivate.MSG_MBC_ACK_HEART_EVENT_INFO: act.ActivityInfo(Msg, true, eRewardActivityType.eBET_HeartBonus); break;
			case eServerPrivate.MSG_MBC_ACK_MONTHCARD_LOTTERY_INFO: act.ActivityInfo(Msg, true, eRewardActivityType.eBET_MonthCardLottery); break;
			case eServerPrivate.MSG_MBC_ACK_WITCHTEST_INFO: act.ActivityInfo(Msg, true, eRewardActivityType.eBET_WitchTest); break;
			case eServerPrivate.MSG_MBC_ACK_BATTLEARDOR_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eBET_BattleArdor); break;
			case eServerPrivate.MSG_MBC_ACK_BATTLEVALUE_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eBET_BattleValueBonus); break;
			case eServerPrivate.MSG_MBC_ACK_7DAY_LEVEL_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eBET_CRLevelGift); break;
			case eServerPrivate.MSG_MBC_ACK_HEART_EVENT_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eBET_HeartBonus); break;
			case eServerPrivate.MSG_MBC_ACK_WITCHTEST_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eBET_WitchTest); break;
			// The seven-day sign and timed sign bonuses use the same generic bonus reader, while
			// their info replies further down go to LoginInfo.
			case eServerPrivate.MSG_MBC_ACK_SEVENDAY_SIGN_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eRAT_SevenDaySign); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_SIGN_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eRAT_TimedSign); break;
			// The month-card lottery bonus has its own reader, although its info reply goes
			// through ActivityInfo above.
			case eServerPrivate.MSG_MBC_ACK_MONTHCARD_LOTTERY_BONUS: act.GetMonthCardBonusMsg(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_GROWTHFUND_INFO: act.GrowInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_GROWTHFUND_BONUS: act.GrowBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CASHGIFT_INFO: act.RMBInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_CASHGIFT_BONUS: act.RMBBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BLESS_INFO: act.MammonInfo(Msg, true); break;
			// MammonBonus and BuyMammon are also used for the timed bless, with eBET_Bless instead
			// of eRAT_Mammon; only the info readers differ.
			case eServerPrivate.MSG_MBC_ACK_BLESS_BONUS: act.MammonBonus(Msg, eRewardActivityType.eRAT_Mammon); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_BLESS: act.BuyMammon(Msg, eRewardActivityType.eRAT_Mammon); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_BLESS_INFO: act.BlessInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_BLESS_BONUS: act.MammonBonus(Msg, eRewardActivityType.eBET_Bless); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_TIMED_BLESS: act.BuyMammon(Msg, eRewardActivityType.eBET_Bless); break;
			// Daily and limited recharge and consume share RechargeInfo and RechargeBonus, and the
			// four activity types tell them apart.
			case eServerPrivate.MSG_MBC_ACK_DAILY_RECHARGE: act.RechargeInfo(Msg, true, eRewardActivityType.eRAT_EveryTopup); break;
			case eServerPrivate.MSG_MBC_ACK_DAILY_CONSUME: act.RechargeInfo(Msg, true, eRewardActivityType.eRAT_EveryUse); break;
			case eServerPrivate.MSG_MBC_ACK_LIMIT_RECHARGE: act.RechargeInfo(Msg, true, eRewardActivityType.eRAT_LimitTopup); break;
			case eServerPrivate.MSG_MBC_ACK_LIMIT_CONSUME: act.RechargeInfo(Msg, true, eRewardActivityType.eRAT_LimitUse); break;
			case eServerPrivate.MSG_MBC_ACK_DAILY_RECHARGE_BONUS: act.RechargeBonus(Msg, eRewardActivityType.eRAT_EveryTopup); break;
			case eServerPrivate.MSG_MBC_ACK_DAILY_CONSUME_BONUS: act.RechargeBonus(Msg, eRewardActivityType.eRAT_EveryUse); break;
			case eServerPrivate.MSG_MBC_ACK_LIMIT_RECHARGE_BONUS: act.RechargeBonus(Msg, eRewardActivityType.eRAT_LimitTopup); break;
			case eServerPrivate.MSG_MBC_ACK_LIMIT_CONSUME_BONUS: act.RechargeBonus(Msg, eRewardActivityType.eRAT_LimitUse); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVITY_EVENT_BONUS: act.EnergyBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_LOGIN_GIFT: act.TomorrowBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ONLINE_GIFT_BONUS: act.OnlineBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_TODAYRECHARGE_INFO: act.TodayRechargeInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_TODAYRECHARGE_BONUS: act.TodayRechargeBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_VIPBAG_INFO: act.VipWelFareInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_VIPBAG_BONUS: act.VipWelfareBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SERIES_RECHARGE_INFO: act.SeriesRechargeInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_SERIES_RECHARGE_BONUS: act.SeriesBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_SHOPINFO: act.LimitPurchaseInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_SHOP_BONUS: act.LimitPurchaseBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SEVENDAY_SIGN_INFO: act.LoginInfo(Msg, true, eRewardActivityType.eRAT_SevenDaySign); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_SIGN_INFO: act.LoginInfo(Msg, true, eRewardActivityType.eRAT_TimedSign); break;
			case eServerPrivate.MSG_MBC_ACK_TIMEDRATE_INFO: act.TimedRateInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_FACEBOOK_INFO: act.ShareInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_FACEBOOK_BONUS: act.ShareBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_UPDATE_FACEBOOK: act.ShareClick(Msg); break;

			// ---- 主界面与通用界面: 背包, 体力, 购买次数, 玩家信息 ----
			case eServerPrivate.MSG_SV2C_ACK_SELL_ITEM: OnSellItem(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BREAK_CHIPS: OnBreakChips(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_USE_ITEM: OnUseItem(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BUYCOUNTS: OnBuyCounts(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_TITLE: OnChangeTitle(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_VIPLEVEL_EVENT: OnVipLevelEvent(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_CHECK_ROLEDATA: OnCheckRoleData(Msg); break;
			// The energy value is read inline as a single u32 and stored on the account.
			case eServerPrivate.MSG_MBC_ACK_ENERGY_UPDATE: Single<CAccountData>.Instance.SetArtifactEnergy(Msg.PopU32()); break;
			case eServerPrivate.MSG_MBC_ACK_TITLE_UPDATE: OnTitleUpdate(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_WELLFARE_INFO: OnWellfareInfo(Msg); break;

			// ---- 关卡与战斗 ----

			// ---- 其他副本 ----
			case eServerPrivate.MSG_MBC_ACK_BOSSTOWER_LEVEL_BONUS:
			{
				// 领取了 Boss 塔层宝箱: 该层最后一关的场景 ID, 宝箱的奖励 (CBonus, 加到账号上); 该层记为已领取, 刷新层列表
				CBossTowerInfo towerInfo = Single<GameConfig>.Instance.GetBossTowerInfo(Msg.PopU16());
				// The CBonus object is built only so the reward gets read and applied; the
				// instance itself is not kept.
				new CBonus(Msg, true);
				// An ID with no config entry still has its reward read, but no layer is marked as
				// claimed.
				if (towerInfo != null) Single<CAccountData>.Instance.m_BossLayerReward[towerInfo.btLayerID] = 1;
				if (BossTowerWindow.Instance != null)
				{
					// gotoRoot is hidden before the tower info is redrawn.
					BossTowerWindow.Instance.gotoRoot.SetActive(false);
					BossTowerWindow.Instance.showBossTowerInfo();
				}
				break;
			}
			case eServerPrivate.MSG_MBC_ACK_GOTO_NEXT_TOWERLEVEL:
				// 进入 Boss 塔下一层: 层, 层内关卡位置
				Single<CAccountData>.Instance.m_ucTowerLevel = Msg.PopU8();
				Single<CAccountData>.Instance.m_ucTowerIndexInLevel = Msg.PopU8();
				if (BossTowerWindow.Instance != null) BossTowerWindow.Instance.showBossTowerInfo();
				break;
			// world boss
			case eServerPrivate.MSG_RMBC_ACK_BIGBOSS_INFO: OnBigBossInfo(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ENCOURAGE: OnEncourage(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_WORLDBOSS_CD: OnBuyWorldBossCD(Msg); break;
			// expedition
			case eServerPrivate.MSG_MBC_ACK_EXPEDITION_BONUS: OnExpeditionBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ENTER_EXPEDITION_MENU: OnEnterExpeditionMenu(Msg); break;

			// ---- 竞技与排行 ----
			case eServerPrivate.MSG_SV2C_ACK_ENTER_ARENA: OnEnterArena(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ARENA_CLEARCD: OnArenaClearCD(Msg); break;
			// Arena battle starts use the default campaign type; the rob start on the line below
			// reuses this handler with eCT_ROB.
			case eServerPrivate.MSG_SV2C_ACK_START_BATTLE: OnStartArenaBattle(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_PVP_RANKLIST: OnPvpRankList(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_PVPREPORT: OnPvpReports(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_ENTER_ROB: OnEnterRob(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_START_ROB_BATTLE: OnStartArenaBattle(Msg, eCampaignType.eCT_ROB); break;
			// Rob results and revenge results share one handler.
			case eServerPrivate.MSG_RMBC_ACK_ROB_BATTLE_RESULT: case eServerPrivate.MSG_RMBC_ACK_REVENGE_BATTLE_RESULT: OnRobBattleResult(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_ROB_REPORTS: OnRobReports(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_ROB_DEFEND_REWARD: OnRobDefendReward(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_ROB_RANKLIST: OnRobRankList(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_INFO: OnTimedLotteryInfo(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_POINTCHEST: OnTimedLotteryPointChest(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_HARVEST_AND_PLANT_TREE: OnHarvestAndPlantTree(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_REDUCE_HARVEST_TIME_FREE: OnReduceHarvestTimeFree(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_REDUCE_HARVEST_TIME_FEE: OnReduceHarvestTimeFee(Msg); break;

			// ---- 角色养成 ----
			case eServerPrivate.MSG_SV2C_ACK_SKILL_LEVELUP: case eServerPrivate.MSG_CBM_ACK_ONEKEY_SKILLUP: OnSkillLevelUp(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_MAGIC: OnActiveMagic(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_MAGIC_UPGRADE: OnMagicUpgrade(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_MARK_LEVELUP: OnMarkLevelUp(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_ARTIFACT: OnActiveArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_ARTIFACT: OnChangeArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_UPGRADE_ARTIFACT: OnUpgradeArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ARTIFACT_SKILL_UPGRADE: OnArtifactSkillUpgrade(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_FORGE_ARTIFACT: OnForgeArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_PROMOTE_ARTIFACT: OnPromoteArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_RESET_ARTIFACT: OnResetArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_BLOOD: OnActiveBlood(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_WING: OnActiveWing(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_WING: OnChangeWing(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_WING_LEVELUP: OnWingLevelUp(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_WING: OnBuyWing(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ELEMENT_RESULT: OnElementResult(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_FASHION_SUIT: OnBuyFashionSuit(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ADD_FASHION_SUIT_SKIN: OnAddFashionSuitSkin(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_FASHION_SUIT: OnChangeFashionSuit(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_CONTRACT_CARD: OnChangeContractCard(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_LOCK_CONTRACT_CARD: OnLockContractCard(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SHOW_CONTRACT_CARD: OnShowContractCard(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SELL_CONTRACT_CARD: OnSellContractCard(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_UPGRADE_CONTRACT_CARD: OnUpgradeContractCard(Msg); break;

			// ---- 装备锻造与宝石 ----
			case eServerPrivate.MSG_MBC_ACK_EQUIP_PUT_ON: OnEquipPutOn(Msg); break;
			// Equip level-up, one-key level-up and the two promote replies all go to
			// OnEquipLevelUp.
			case eServerPrivate.MSG_MBC_ACK_EQUIP_LEVELUP: case eServerPrivate.MSG_MBC_ACK_ONEKEY_EQUIP_UP: case eServerPrivate.MSG_MBC_ACK_EQUIP_PROMOTE: case eServerPrivate.MSG_SV2C_ACK_EQUIP_PROMOTE: OnEquipLevelUp(Msg); break;
			// Inlay and remove share OnEquipGem, and the bool tells which one it is: true for
			// inlay, false for remove.
			case eServerPrivate.MSG_SV2C_ACK_INLAY_GEMS: OnEquipGem(Msg, true); break;
			case eServerPrivate.MSG_SV2C_ACK_REMOVE_GEMS: OnEquipGem(Msg, false); break;
			case eServerPrivate.MSG_MBC_ACK_EQUIP_DEVOUR: OnEquipDevour(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EQUIP_THROUGH: OnEquipThrough(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EQUIP_REFINE: OnEquipRefine(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EQUIP_REFINE_CONFIRM: OnEquipRefineConfirm(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EQUIP_BREAK: OnEquipBreak(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EQUIP_ONEKEY_BREAK: OnEquipOneKeyBreak(Msg); break;

			// ---- 宠物 ----
			case eServerPrivate.MSG_SV2C_ACK_ADD_PET: OnAddPet(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_PET_STARUP: OnPetStarUp(Msg); break;
			// Promote, talent up and change skill, together with the two passive-skill replies
			// further down, all go through OnUpdatePetData.
			case eServerPrivate.MSG_MBC_ACK_PET_PROMOTE: case eServerPrivate.MSG_MBC_ACK_PET_TALENT_UP: case eServerPrivate.MSG_SV2C_ACK_PET_CHANGESKILL: OnUpdatePetData(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_CHANGE_PET: OnChangePet(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_PET_PASSIVE_SKILL: case eServerPrivate.MSG_MBC_ACK_LOCK_PET_PASSIVE_SKILL: OnUpdatePetData(Msg); break;

			// ---- 商店, 宝箱, 充值与 VIP ----
			case eServerPrivate.MSG_SV2C_ACK_OPEN_SHOPMENU: OnOpenShopMenu(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_BUY_ITEM: OnBuyShopItem(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_VIPSHOP_BUY: OnBuyVipShopItem(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_VIPLEVEL_BONUS: OnVipLevelBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_PET_SOULBOX: OnPetSoulBox(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_OPEN_EXPLORE_SHOP: OnOpenExploreShop(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_EXPLORE_SHOP: OnBuyExploreShop(Msg); break;

			// ---- 活动, 任务与邮件 ----
			case eServerPrivate.MSG_DMBC_ACK_EMAIL: OnEmail(Msg); break;
			case eServerPrivate.MSG_DMBC_ACK_EMAIL_ITEM: OnEmailItem(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ALL_BONUSEVENT_INFO: OnAllBonusEvent(Msg); break;
			case eServerPrivate.MSG_M2GT_ACK_TASKLIST_UPDATE: OnTaskList(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_NEWBIEINFO: OnNewbieInfo(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_APPLY_AWARD: OnApplyAward(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_RANDTASK_BONUS: OnRandTaskBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ENTER_SIGN: OnEnterSign(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_DAILY_SIGN: OnDailySign(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_FIRST_PAY: OnFirstPay(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_FIRST_PAY_BONUS: OnFirstPayBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ONLINE_GIFT_INFO: OnOnlineGiftInfo(Msg); break;

			// ---- 社交: 聊天, 好友, 公会 ----
			case eServerPrivate.MSG_MBC_ACK_FRIENDLIST: OnFriendList(Msg); break;
			case eServerPrivate.MSG_MB_ACK_DELETE_FRIEND: OnDeleteFriend(Msg); break;
			// Sending and accepting hearts share OnFriendHeart, and bSend picks which counter and
			// which state are updated.
			case eServerPrivate.MSG_DM_ACK_SEND_HEART: OnFriendHeart(Msg, true); break;
			case eServerPrivate.MSG_MB_ACK_ACCEPT_HEART: OnFriendHeart(Msg, false); break;
			case eServerPrivate.MSG_MB_ACK_ADDINTO_FRIENDAPPLYLIST: OnFriendApplyList(Msg); break;
			case eServerPrivate.MSG_MB_ACK_ADDFRIEND_RESULT: OnAddFriend(Msg); break;
			case eServerPrivate.MSG_MB_ACK_CANCEL_FRIENDAPPLY: OnCancelFriendApply(Msg); break;
			case eServerPrivate.MSG_MB_ACK_APPLY_FRIEND_RESULT: OnApplyFriend(Msg); break;
			// 聊天中查看玩家 (ChatWindow 的查看按钮) 与查看其他玩家一样: 玩家模型界面
			case eServerPrivate.MSG_MBC_ACK_CHATMEMBERINFO: OnCheckRoleData(Msg); break;

			// ---- 公会 ----
			case eServerPrivate.MSG_MBC_ACK_GUILDLIST: OnGuildList(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_GUILDINFO: OnGuildInfo(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_VIEW_MEMBER: OnViewGuildMember(Msg); break;
			// Leaving a guild and a dissolved guild are handled the same way.
			case eServerPrivate.MSG_MBC_ACK_LEAVEGUILD: case eServerPrivate.MSG_MBC_ACK_DISSLOVED_GUILD: OnLeaveGuild(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_GUILDMEMBERS: OnGuildMembers(Msg); break;
			// Only a success (extra 0) with the Operation window open causes a refresh; the
			// message body is not read.
			case eServerPrivate.MSG_MBC_ACK_EDIT_MEMBER: if (Msg.GetMsgExtra() == 0 && Operation.Instance != null) Operation.Instance.RefreshOperationSuccess(); break;
			case eServerPrivate.MSG_RMBC_ACK_APPLYLIST: OnGuildApplyList(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_ACCPET_APPLY: OnAcceptApply(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_GUILD_SKILL: OnGuildSkill(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_SEARCH_GUILD: OnSearchGuild(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_DECLARE_GUILDWAR: OnDeclareGuildWar(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_HOSTILE_GUILD_INFO: ShowFurnaces(Msg); break;
			case eServerPrivate.MSG_RMBC_ACK_SET_GUARD: OnSetGuard(Msg); break;
			// Attacking and retaking a furnace share one handler, which differs only in the
			// action-count type passed to it, one for each cooldown.
			case eServerPrivate.MSG_MBC_ACK_ATTACK_FURNACE: OnFurnaceFight(Msg, eActionCountType.eACT_AttFurnaceCD); break;
			case eServerPrivate.MSG_MBC_ACK_RESEIZE_FURNACE: OnFurnaceFight(Msg, eActionCountType.eACT_DefFurnaceCD); break;
			case eServerPrivate.MSG_RMBC_ACK_GUILDWAR_REPORTS: OnGuildWarReports(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_EXPLORE: LoadingCampaign(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_DONATE: OnDonate(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ENTER_SUPPRESS: OnEnterSuppress(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_SUPPRESS: LoadingCampaign(Msg); break;

			// ---- SDK 回调 ----
			case eServerPrivate.MSG_CBMH_IOS_CHECK_PAY: if (IOSIAPCallback.Instance != null) IOSIAPCallback.Instance.RemoveOrder(); break;
			}
		}
	}

	/// <summary>
	/// 好友列表: 个数, 然后每个好友的关系 (SMsgFriendInfo) 和简要信息 (SMsgS2CRobbedInfo); 打开的好友界面随之刷新.
	/// </summary>
	public void OnFriendList(CMsg Msg)
	{
		// Both friend maps are cleared before the loop, so this reply replaces the friend list
		// rather than merging into it; a count of 0 leaves both maps empty and still refreshes the
		// window.
		CAccountData account = Single<CAccountData>.Instance;
		account.FriendList.Clear();
		account.FriendTipList.Clear();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			// Each entry is read as SMsgFriendInfo followed by SMsgS2CRobbedInfo; swapping these
			// two reads would misalign every entry after the first.
			SMsgS2CFriendTip tip = new SMsgS2CFriendTip();
			tip.Info = new SMsgFriendInfo(Msg).FriendInfo;
			tip.Tip = new SMsgS2CRobbedInfo(Msg);
			// Both maps are keyed by uiCharID, so if an ID appears twice the later entry
			// overwrites the earlier one.
			account.FriendList[tip.Info.uiCharID] = tip.Info;
			account.FriendTipList[tip.Info.uiCharID] = tip;
		}
		if (FriendWindow.Instance != null)
		{
			FriendWindow.Instance.updateFriend(FriendWindow.FriendState.eFriend);
			FriendWindow.Instance.SetFriendLabel();
		}
	}

	/// <summary>
	/// 删除好友的结果: extra 为 0 时删除成功, 从界面和好友列表里去掉所选好友, 刷新好友个数.
	/// </summary>
	public void OnDeleteFriend(CMsg Msg)
	{
		// A failure, or a success while the friend window is closed, returns without changing any
		// map.
		if (Msg.GetMsgExtra() != 0 || FriendWindow.Instance == null)
		{
			return;
		}
		// The ID to remove comes from the character selected in the window, not from the message;
		// only FriendTipList is changed here, and RemoveCharacter updates the window.
		Single<CAccountData>.Instance.FriendTipList.Remove(FriendWindow.Instance.m_character.Info.uiCharID);
		FriendWindow.Instance.RemoveCharacter();
		FriendWindow.Instance.SetFriendLabel();
	}

	/// <summary>
	/// 送心 (bSend) 或领心的结果: extra 为 0 时成功, 然后是今天已送 (已领) 的心数, 体力, 个数和各好友的角色ID;
	/// 这些好友的送心 (收心) 状态随之改变, 打开的好友界面和主界面刷新.
	/// </summary>
	public void OnFriendHeart(CMsg Msg, bool bSend)
	{
		// On failure the method returns before reading anything, so none of the counters change.
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		CAccountData account = Single<CAccountData>.Instance;
		// Only one of the two daily counters is read, and bSend decides which.
		if (bSend)
		{
			account.m_ucSendFriendshipPoints = Msg.PopU8();
		}
		else
		{
			account.m_ucRecvFriendshipPoints = Msg.PopU8();
		}
		// The activity value follows the counter byte and is read in both modes.
		account.m_usActivityValue = Msg.PopU16();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			// The ID is popped before the lookup, so an unknown friend is skipped without
			// misaligning the IDs that follow.
			uint uiCharID = Msg.PopU32();
			SMsgS2CFriendTip tip;
			// Example: count 2 with IDs 1001 and 1002, where only 1001 is in FriendTipList: 1001
			// gets its state set, and 1002 is read and then ignored.
			if (!account.FriendTipList.TryGetValue(uiCharID, out tip))
			{
				continue;
			}
			// Sending changes ucSendState and receiving changes ucHeartState, so each field
			// reflects only its own direction.
			if (bSend)
			{
				tip.Info.ucSendState = (byte)FriendSys.eHeartState_Recieve;
			}
			else
			{
				tip.Info.ucHeartState = (byte)FriendSys.eHeartState_Accept;
			}
			// The updated Info is written back into FriendList under the same ID, which is the map
			// the friend window is refreshed from below.
			account.FriendList[uiCharID] = tip.Info;
		}
		if (FriendWindow.Instance != null)
		{
			FriendWindow.Instance.updateFriend(FriendWindow.FriendState.eFriend);
			FriendWindow.Instance.SetFriendLabel();
		}
		// The home window is refreshed as well, since the activity value read above changes with
		// every heart.
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}
}
