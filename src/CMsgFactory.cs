using UnityEngine;

public partial class CMsgFactory
{
	public static CMsgFactory Instance { get { return Single<CMsgFactory>.Instance; } }
	/// <summary>
	/// Static, so these handlers are shared by every CMsgFactory instance rather than held per
	/// factory.
	/// </summary>
	private static MessageWindow.OnOkButton cachedOkHandlerA;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerA;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerB;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerC;

	private static MessageWindow.OnOkButton cachedOkHandlerB;

	/// <summary>
	/// Public instance flag; each factory keeps its own scene-change state.
	/// </summary>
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
		CMsgPacket.LockTimeUpdate();
		ActivityMsg act = Single<ActivityMsg>.Instance;
		for (CMsg Msg = Single<CNetwork>.Instance.PopMsg(); Msg != null; Msg = Single<CNetwork>.Instance.PopMsg())
		{
			CMsgPacket.LockTimeStop();
			switch ((eServerPrivate)Msg.GetMsgType())
			{
			case eServerPrivate.MSG_DMBC_ACK_ROLEINFO: Single<CAccountData>.Instance.OnRoleIntroduction(Msg); break;
			case eServerPrivate.MSG_DMBC_ACK_ROLE_DATA: Single<CAccountData>.Instance.Deserialize(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_GET_STARCHEST: Single<CAccountData>.Instance.UpdateChapter(Msg); break;
			case eServerPrivate.MSG_GM2GT_ENTER_CITY: OnEnterCity(Msg); break;
			case eServerPrivate.MSG_SV2C_ENTER_EYESHOT: OnEnterEyeshot(Msg); break;
			case eServerPrivate.MSG_SV2C_ENTER_ECTYPE: OnEnterEctype(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_ENTER_BOSSTOWER: case eServerPrivate.MSG_SV2C_ACK_ENTER_SPIRITWORLD: case eServerPrivate.MSG_SV2C_ACK_ENTER_DARKDOOR:
			case eServerPrivate.MSG_MBC_ACK_ENTER_FALLENNEST: case eServerPrivate.MSG_MBC_ACK_ENTER_GOLDENLAND: case eServerPrivate.MSG_MBC_ACK_ENTER_STORY:
			case eServerPrivate.MSG_MBC_ACK_ENTER_ELEMENTDOOR: case eServerPrivate.MSG_MBC_ACK_ENTER_LIFEWELL: case eServerPrivate.MSG_MBC_ACK_ENTER_TRAP:
			case eServerPrivate.MSG_MBC_ACK_ENTER_STORMEYE: case eServerPrivate.MSG_MBC_ACK_ENTER_LEVELBOSS: LoadingCampaign(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_BIGBOSS: if (Msg.GetMsgExtra() == (byte)eCampaignType.eCT_ARMAGEDDON) LoadingArmageddon(Msg); else OnBigBossFight(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_EXPEDITION: LoadingExpedition(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_SMALL_GIFTBOX: case eServerPrivate.MSG_SV2C_ACK_FIRST_SMALLBOX: OnFirstSmallBox(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_BIG_GIFTBOX: case eServerPrivate.MSG_SV2C_ACK_FIRST_BIGBOX: OnFirstBigBox(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_LOTTERY_BOX: OnTimedLottery(Msg); break;
			case eServerPrivate.MSG_M2GT_FINISH_ECTYPE: case eServerPrivate.MSG_MBC_ACK_FINISH_PROTECT_BASE: case eServerPrivate.MSG_MBC_ACK_FINISH_SENIOR_ECTYPE: OnFinishEctype(Msg); break;
			case eServerPrivate.MSG_M2GT_FINISH_ARENA: OnFinishArena(Msg); break;
			case eServerPrivate.MSG_GM_ACK_BATTLE_RESULT_1V1: OnFinishPVP(Msg); break;
			case eServerPrivate.MSG_MB_ACK_ARENA_REPORT: OnGetArenaReports(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_BOSSTOWER_RESULT: OnFinishBossTower(Msg); break;
			case eServerPrivate.MSG_MB_ACK_SWEEP_BOSSTOWER: OnSweepBossTower(Msg); break;
			case eServerPrivate.MSG_SV2C_ACK_SPIRITWORLD_RESULT: case eServerPrivate.MSG_SV2C_ACK_DARKDOOR_RESULT: case eServerPrivate.MSG_MBC_ACK_FALLENNEST_RESULT:
			case eServerPrivate.MSG_MBC_ACK_GOLDENLAND_RESULT: case eServerPrivate.MSG_MBC_ACK_ELEMENTDOOR_RESULT: case eServerPrivate.MSG_MBC_ACK_LIFEWELL_RESULT:
			case eServerPrivate.MSG_MBC_ACK_TRAP_RESULT: case eServerPrivate.MSG_MBC_ACK_STORMEYE_RESULT: case eServerPrivate.MSG_MBC_ACK_LEVELBOSS_RESULT: OnFinishSpiritWorld(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SUPPRESS_RESULT: case eServerPrivate.MSG_MBC_ACK_EXPLORE_RESULT: OnFinishGuild(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BIGBOSS_RESULT: OnFinishArmageddon(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_EXPEDITION_RESULT: OnFinishExpedition(Msg); break;
			case eServerPrivate.MSG_MB_ACK_SWEEP_ECTYPE: case eServerPrivate.MSG_MBC_ACK_SWEEP_SPIRITWORLD: case eServerPrivate.MSG_MBC_ACK_SWEEP_PROTECTBASE: OnSweepEctype(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_SWEEP_EXPEDITION: OnSweepExpedition(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ENTER_FAM: OnEnterFam(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_START_PETMINING: OnStartPetMining(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_FINISH_PETMINING: OnFinishPetMining(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_RESURRECTION: OnResurrection(Msg); break;
			case eServerPrivate.MSG_MB_ACK_USE_PETPILL: OnAddPetExp(Msg); break;
			case eServerPrivate.MSG_SV2C_CHAT: Single<CChatManager>.Instance.Deserialize(Msg, Msg.GetMsgExtra()); break;
			case eServerPrivate.MSG_ACK_TEST: Single<TestManager>.Instance.Get(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_RANKLIST:
			{
				// 自己的名次, 第一行的名次, 行数, 然后是各行; extra 为排行类型, 4 是限时抽奖积分榜.
				uint uiSelfRank = Msg.PopU32();
				uint uiIndex = Msg.PopU32();
				ushort usCount = Msg.PopU16();
				if (Msg.GetMsgExtra() == 4)
				{
					if (LimitLotteryWindow.Instance != null)
					{
						LimitLotteryWindow.Instance.UpdatePlayer(uiSelfRank, Msg);
						LimitLotteryWindow.Instance.AddReawerScoreRankDic(usCount, Msg);
					}
				}
				else if (RankingWindow.Instance != null)
				{
					RankingWindow.Instance.RefreshRank(usCount, Msg, uiIndex);
				}
				break;
			}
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
			case eServerPrivate.MSG_MBC_ACK_SEVENDAY_SIGN_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eRAT_SevenDaySign); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_SIGN_BONUS: act.GetBonusMsg(Msg, eRewardActivityType.eRAT_TimedSign); break;
			case eServerPrivate.MSG_MBC_ACK_MONTHCARD_LOTTERY_BONUS: act.GetMonthCardBonusMsg(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_GROWTHFUND_INFO: act.GrowInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_GROWTHFUND_BONUS: act.GrowBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CASHGIFT_INFO: act.RMBInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_CASHGIFT_BONUS: act.RMBBonus(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BLESS_INFO: act.MammonInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_BLESS_BONUS: act.MammonBonus(Msg, eRewardActivityType.eRAT_Mammon); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_BLESS: act.BuyMammon(Msg, eRewardActivityType.eRAT_Mammon); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_BLESS_INFO: act.BlessInfo(Msg, true); break;
			case eServerPrivate.MSG_MBC_ACK_TIMED_BLESS_BONUS: act.MammonBonus(Msg, eRewardActivityType.eBET_Bless); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_TIMED_BLESS: act.BuyMammon(Msg, eRewardActivityType.eBET_Bless); break;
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

			// ---- 关卡与战斗 ----

			// ---- 其他副本 ----

			// ---- 竞技与排行 ----

			// ---- 角色养成 ----
			case eServerPrivate.MSG_SV2C_ACK_SKILL_LEVELUP: case eServerPrivate.MSG_CBM_ACK_ONEKEY_SKILLUP: OnSkillLevelUp(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_MAGIC: OnActiveMagic(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_MAGIC_UPGRADE: OnMagicUpgrade(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_MARK_LEVELUP: OnMarkLevelUp(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_ARTIFACT: OnActiveArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_ARTIFACT: OnChangeArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_UPGRADE_ARTIFACT: OnUpgradeArtifact(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ARTIFACT_SKILL_UPGRADE: OnArtifactSkillUpgrade(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_BLOOD: OnActiveBlood(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_ACTIVE_WING: OnActiveWing(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_CHANGE_WING: OnChangeWing(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_WING_LEVELUP: OnWingLevelUp(Msg); break;
			case eServerPrivate.MSG_MBC_ACK_BUY_WING: OnBuyWing(Msg); break;

			// ---- 宠物 ----

			// ---- 商店, 宝箱, 充值与 VIP ----

			// ---- 活动, 任务与邮件 ----

			// ---- 社交: 聊天, 好友, 公会 ----

			// ---- SDK 回调 ----
			}
		}
	}
}
