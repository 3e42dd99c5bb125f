/*
 * Handles arena, plunder, gladiator ranking, god tree and timed lottery replies. Each handler
 * reads the message strictly in server order and stores the result on the CAccountData,
 * GameConfig, CSceneManager or PlunderDataManage singletons. Only after that does it notify open
 * windows, either directly or by event name through EventManage.NotfyUI. OnStartArenaBattle and
 * OnCreateBattleRoom both funnel into the two-argument overload, which parses the players, fills
 * the scene manager and loads the scene for the given campaign type. Cooldowns are kept as
 * absolute deadlines measured on Time.realtimeSinceStartup.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 进入竞技场: 自己的名次, 挑战冷却的剩余秒数, 剩余挑战次数, 对手数, 然后每个对手的名次、角色ID和成员信息.
	/// </summary>
	public void OnEnterArena(CMsg Msg)
	{
		uint uiRank = Msg.PopU32();
		uint uiCDTime = Msg.PopU32();
		Single<CAccountData>.Instance.m_btArenaPlayCount = Msg.PopU8();
		// The cooldown is stored as a deadline, not a duration: with realtimeSinceStartup at 500
		// and 300 seconds left, the deadline is 800.
		GameMain.Instance.SetAthleticsTime(Time.realtimeSinceStartup + uiCDTime);
		byte ucCount = Msg.PopU8();
		// If the arena window is missing, the handler stops here and the opponent entries are
		// never read.
		if (AthleticsWindow.Instance == null)
		{
			return;
		}
		AthleticsWindow.Instance.ShowDareCount();
		AthleticsWindow.Instance.InitPlayer(uiRank);
		// Each opponent's rank and role ID are read before its member info and then copied onto
		// the parsed member. InitData runs once, after every opponent has been passed to the
		// window.
		for (byte i = 0; i < ucCount; i++)
		{
			uint uiIndex = Msg.PopU32();
			uint uiPlayerID = Msg.PopU32();
			SMsgArenaMemberInfo sMsgArenaMemberInfo = new SMsgArenaMemberInfo(Msg);
			sMsgArenaMemberInfo.ArenaMember.index = uiIndex;
			sMsgArenaMemberInfo.ArenaMember.uiPlayerID = uiPlayerID;
			AthleticsWindow.Instance.SetAthleticsData(sMsgArenaMemberInfo.ArenaMember);
		}
		AthleticsWindow.Instance.InitData();
	}

	/// <summary>
	/// 清除竞技场冷却: 付款后的货币; 冷却结束.
	/// </summary>
	public void OnArenaClearCD(CMsg Msg)
	{
		// Constructing SMsgGetCoin consumes the currency fields that lead the message.
		new SMsgGetCoin(Msg);
		// Zero is a deadline that has already passed, so the cooldown reads as over.
		GameMain.Instance.SetAthleticsTime(0f);
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}

	/// <summary>
	/// 开始竞技场战斗: 场景ID, 战斗时间, 自己的成员信息, 对手数, 然后每个对手的角色ID和成员信息.
	/// </summary>
	public void OnStartArenaBattle(CMsg Msg)
	{
		OnStartArenaBattle(Msg, eCampaignType.eCT_ARENA);
	}

	/// <summary>
	/// 开始竞技场或掠夺战斗 (掠夺与复仇同一回复): 字段同上, 场景按战斗类型载入.
	/// </summary>
	public void OnStartArenaBattle(CMsg Msg, eCampaignType campaignType)
	{
		ushort usSceneID = Msg.PopU16();
		uint uiFightTime = Msg.PopU32();
		SMsgArenaMemberInfo sMsgPlayer = new SMsgArenaMemberInfo(Msg);
		Dictionary<uint, CArenaMember> dicOpponent = new Dictionary<uint, CArenaMember>();
		// Opponents are keyed by role ID, and Dictionary.Add throws if the same ID arrives twice.
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			uint uiPlayerID = Msg.PopU32();
			SMsgArenaMemberInfo sMsgArenaMemberInfo = new SMsgArenaMemberInfo(Msg);
			sMsgArenaMemberInfo.ArenaMember.uiPlayerID = uiPlayerID;
			dicOpponent.Add(uiPlayerID, sMsgArenaMemberInfo.ArenaMember);
		}
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(usSceneID);
		// By this point the whole message has been read, so an unknown scene only logs and returns
		// without touching the scene manager.
		if (sceneInfo == null)
		{
			Debug.LogError("场景不存在,ID:" + usSceneID);
			return;
		}
		// The fight time is written onto the scene config object taken from GameConfig, so
		// LoadingArena sees this message's time.
		sceneInfo.uiFightTime = uiFightTime;
		Single<CSceneManager>.Instance.SetArenaPlayerInfo(sMsgPlayer.ArenaMember);
		Single<CSceneManager>.Instance.SetArenaOpponentInfo(dicOpponent);
		LoadingArena(sceneInfo, campaignType);
	}

	/// <summary>
	/// 1v1 匹配成功, 房间已建: 房间ID (之后的房间消息都带它), 然后同开始竞技场战斗的字段; 场景按 PVP 载入.
	/// </summary>
	public void OnCreateBattleRoom(CMsg Msg)
	{
		// The room ID must be popped first. The rest of the message has exactly the layout the
		// overload reads, loaded here with PVP as the campaign type.
		GameGlobal.BattleRoomID = Msg.PopU16();
		OnStartArenaBattle(Msg, eCampaignType.eCT_PVP);
	}

	/// <summary>
	/// 掠夺或复仇的结果: 结果 (eRobResultType), 今天的掠夺次数 (m_RobCountMap), 神器能量; 胜了打开胜利界面, 输了是失败界面.
	/// </summary>
	public void OnRobBattleResult(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		byte ucResult = Msg.PopU8();
		Single<CAccountData>.Instance.m_RobCountMap.Clear();
		Msg.Deserialize(ref Single<CAccountData>.Instance.m_RobCountMap);
		// 掠夺关卡的剩余次数 (FightLevel) 数场景 14001 的次数: 即今天的掠夺次数
		uint uiRobCount = 0;
		// Example: stored counts of 2 and 3 sum to 5, which is written as a byte under the
		// eRobIDStart key.
		foreach (uint uiCount in Single<CAccountData>.Instance.m_RobCountMap.Values)
		{
			uiRobCount += uiCount;
		}
		Single<CAccountData>.Instance.m_EctypeCountMap[(ushort)eSceneSegmen.eRobIDStart] = (byte)uiRobCount;
		Single<CAccountData>.Instance.SetArtifactEnergy(Msg.PopU32());
		// Only the rob and revenge success codes count as a win. Every other result code goes to
		// the lose state.
		if (ucResult == (byte)eRobResultType.eRRT_RobSuccess || ucResult == (byte)eRobResultType.eRRT_RevengeSuccess)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;
			if (WinWindow.Instance != null)
			{
				WinWindow.Instance.InitUI(3);
			}
		}
		else
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
		}
	}

	/// <summary>
	/// 进入掠夺 (刷新对手): 对手数, 然后每个对手的玩家信息和神力; 掠夺关卡界面随之显示对手.
	/// </summary>
	public void OnEnterRob(CMsg Msg)
	{
		PlunderDataManage plunder = PlunderDataManage.Instance;
		// Both collections are cleared so they hold only this refresh. m_RobbedDic is keyed by
		// loop index, so key i matches PlunderDataList[i].
		plunder.PlunderDataList.Clear();
		plunder.m_RobbedDic.Clear();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			SMsgS2CRobbedInfo info = new SMsgS2CRobbedInfo(Msg);
			// Arguments are evaluated left to right, so the power is popped only after the robbed
			// info has consumed its bytes.
			plunder.PlunderDataList.Add(PlunderData.SetVoteData(info, Msg.PopU32()));
			plunder.m_RobbedDic[i] = info;
		}
		EventManage.Instance.NotfyUI("RefurbishTime");
	}

	/// <summary>
	/// 掠夺战报: 条数, 每条: 报告ID, 结果, 对方信息, 神力, 可领的钻石; 神域的战报框和神器的战报页随之刷新.
	/// </summary>
	public void OnRobReports(CMsg Msg)
	{
		// The list belongs to PlunderDataManage and is cleared and refilled in place, so anything
		// holding that reference sees the new reports.
		List<SMsgS2CRobReports> reports = PlunderDataManage.Instance._fightTaskLis;
		reports.Clear();
		Single<GameConfig>.Instance.m_RobInfoList.Clear();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			SMsgS2CRobReports report = new SMsgS2CRobReports();
			report.uiReportID = Msg.PopU32();
			report.ucResult = Msg.PopU8();
			report.RoleTip = new SMsgS2CRobbedInfo(Msg);
			report.uiPower = Msg.PopU32();
			report.uiGetGem = Msg.PopU32();
			reports.Add(report);
			// Every report is added to both lists, which therefore keep the same count and order.
			Single<GameConfig>.Instance.m_RobInfoList.Add(report);
		}
		// Each box refreshes only while it is active in the hierarchy.
		if (TacticWindow.Instance != null && TacticWindow.Instance._fightTaskBox.gameObject.activeInHierarchy)
		{
			TacticWindow.Instance._fightTaskBox.Init();
		}
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.m_fightTaskBox.gameObject.activeInHierarchy)
		{
			ArtifactWindow.Instance.m_fightTaskBox.UpdateRobInfo();
		}
	}

	/// <summary>
	/// 领取防守奖励: 领取后的货币; 战报框重新请求战报.
	/// </summary>
	public void OnRobDefendReward(CMsg Msg)
	{
		new SMsgGetCoin(Msg);
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (TacticWindow.Instance != null && TacticWindow.Instance._fightTaskBox.gameObject.activeInHierarchy)
		{
			TacticWindow.Instance._fightTaskBox.RefurbishItem();
		}
	}

	/// <summary>
	/// 掠夺排行 (extra 7 荣誉榜, 8 耻辱榜): 自己的名次, 第一行的名次, 行数, 然后各行的玩家信息和神力.
	/// </summary>
	public void OnRobRankList(CMsg Msg)
	{
		uint uiSelfRank = Msg.PopU32();
		uint uiStart = Msg.PopU32();
		ushort usCount = Msg.PopU16();
		List<RobRankData> rankList = Single<GameConfig>.Instance.m_RobRankList;
		rankList.Clear();
		// Example: with uiStart 21 the base passed is 20, so the first row lands at place 21 and
		// the tenth at place 30.
		for (ushort i = 0; i < usCount; i++)
		{
			SMsgS2CRobbedInfo info = new SMsgS2CRobbedInfo(Msg);
			// The row's place is index plus its place in the list (from 1).
			rankList.Add(RobRankData.GetRobRankData(info, uiSelfRank, Msg.PopU32(), uiStart - 1));
		}
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.m_rank.gameObject.activeInHierarchy)
		{
			ArtifactWindow.Instance.m_rank.SetInfo();
		}
	}

	/// <summary>
	/// 角斗场排行: 自己的名次(从 0 起, -1 为未上榜), 自己的积分, 第一行的名次, 行数, 然后各行的玩家信息和积分.
	/// </summary>
	public void OnPvpRankList(CMsg Msg)
	{
		// The self rank is signed so that -1 can mean unranked. It reaches the window only if
		// AthWindow is open, while the score is always stored.
		int iSelfRank = Msg.PopI32();
		Single<CAccountData>.Instance.m_uiPvpScroce = Msg.PopU32();
		uint uiStart = Msg.PopU32();
		ushort usCount = Msg.PopU16();
		List<AbattoirDataInfo> rankData = Single<GameConfig>.Instance.adbttoirRankData;
		rankData.Clear();
		for (ushort i = 0; i < usCount; i++)
		{
			SMsgS2CRobbedInfo info = new SMsgS2CRobbedInfo(Msg);
			rankData.Add(AbattoirDataInfo.abattoirData(info, Msg.PopU32()));
		}
		if (AthWindow.Instance != null)
		{
			AthWindow.Instance._pvpRank = iSelfRank;
		}
		// The event receives the first and last place shown: uiStart 11 with 10 rows gives places
		// 11 through 20.
		EventManage.Instance.NotfyUI("UpdateAbattoirRank", uiStart, uiStart + usCount - 1);
	}

	/// <summary>
	/// 角斗场战报: 条数, 每条: 胜负, 对手信息, 自己的积分, 对手的积分.
	/// </summary>
	public void OnPvpReports(CMsg Msg)
	{
		ushort usCount = Msg.PopU16();
		// Each message replaces the report list in full.
		Single<GameConfig>.Instance.m_PvpReports.Clear();
		for (ushort i = 0; i < usCount; i++)
		{
			SMsgS2CPVPReports report = new SMsgS2CPVPReports();
			report.ucResult = Msg.PopU8();
			report.RoleTip = new SMsgS2CRobbedInfo(Msg);
			report.uiScene = Msg.PopU32();
			report.uiGetGem = Msg.PopU32();
			Single<GameConfig>.Instance.m_PvpReports.Add(report);
		}
		if (AbattoirWindow.Instance != null)
		{
			// The fight info panel is activated before its FightInfo component refreshes the list.
			AbattoirWindow.Instance._FightInfoObj.SetActive(true);
			AbattoirWindow.Instance._FightInfoObj.GetComponent<FightInfo>().RefreshRankList();
		}
	}

	/// <summary>
	/// 限时抽奖信息: 活动设置, 排名奖励数和各档奖励, 积分宝箱数和各宝箱, 自己的积分, 展示物品数和物品ID.
	/// </summary>
	public void OnTimedLotteryInfo(CMsg Msg)
	{
		// The settings come first and fill a new CLimitLottery. The rank awards, point chests,
		// point total and show list then follow in that order. Both dictionaries are keyed by
		// btIndex, so a repeated index keeps the later entry.
		Single<CAccountData>.Instance.m_LimitLotteryInfo = new CLimitLottery(Msg);
		GameConfig config = Single<GameConfig>.Instance;
		config.m_limitLotteryDic.Clear();
		byte ucCount = Msg.PopU8();
		for (byte i = 0; i < ucCount; i++)
		{
			CLimitLotteryAwardInfo award = new CLimitLotteryAwardInfo(Msg);
			config.m_limitLotteryDic[award.btIndex] = award;
		}
		config.m_limitLotteryGiftInfoDic.Clear();
		ucCount = Msg.PopU8();
		for (byte i = 0; i < ucCount; i++)
		{
			CLimitLotteryGiftInfo gift = new CLimitLotteryGiftInfo(Msg);
			config.m_limitLotteryGiftInfoDic[gift.btIndex] = gift;
		}
		Msg.Deserialize(ref Single<CAccountData>.Instance.m_uiLotteryPoint);
		config.m_LimitLotteryShowItemList.Clear();
		Msg.Deserialize(ref config.m_LimitLotteryShowItemList);
		if (LimitLotteryWindow.Instance != null)
		{
			LimitLotteryWindow.Instance.SetUI();
		}
	}
	/// <summary>
	/// 神树收获并重新种植: 神树等级, 神树经验, 下次收获时间, 奖励物品数, 然后各物品的ID和数量.
	/// </summary>
	public void OnHarvestAndPlantTree(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_ucTreeLevel = Msg.PopU8();
		account.m_uiTreeExp = Msg.PopU32();
		account.SetTotalCountMap(eActionCountType.eACT_TreePlantTime, Msg.PopU32());
		// UpdateExp and the cached tree data both use the level just popped, so they stay in step
		// with each other.
		GodTreeDataManage.Instance.UpdateExp(account.m_ucTreeLevel, (ushort)account.m_uiTreeExp);
		Single<GameConfig>.Instance.m_GodTreeData = Single<GameConfig>.Instance.GetGodTreeData(account.m_ucTreeLevel);
		// The awards are cleared and then refilled. The award box opens only when at least one
		// item came back, so an empty harvest shows nothing.
		GodTreeDataManage.Instance._awardItemDic.Clear();
		byte ucCount = Msg.PopU8();
		for (byte i = 0; i < ucCount; i++)
		{
			ushort usItemID = Msg.PopU16();
			GodTreeDataManage.Instance.AddAwardItem(usItemID, Msg.PopU16());
		}
		GameMain.Instance.SetGodTreeTime();
		EventManage.Instance.NotfyUI("Exp", account.m_ucTreeLevel);
		if (TacticWindow.Instance != null && ucCount > 0)
		{
			TacticWindow.Instance._awardForRobBox.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 神树免费浇水: 新的收获时间, 已用免费次数, 免费冷却的开始时间.
	/// </summary>
	public void OnReduceHarvestTimeFree(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.SetTotalCountMap(eActionCountType.eACT_TreePlantTime, Msg.PopU32());
		account.SetTotalCountMap(eActionCountType.eACT_TreeFreeTimes, Msg.PopU32());
		account.SetTotalCountMap(eActionCountType.eACT_FreeCDTime, Msg.PopU32());
		GameMain.Instance.SetGodTreeTime();
		EventManage.Instance.NotfyUI("Time", account.m_ucTreeLevel);
		if (TacticWindow.Instance != null)
		{
			TacticWindow.Instance._godTree.RefurbishRestTime();
		}
	}

	/// <summary>
	/// 神树钻石浇水: 付款后的货币, 新的收获时间, 已用钻石次数.
	/// </summary>
	public void OnReduceHarvestTimeFee(CMsg Msg)
	{
		// The currency fields come before the timing fields, so SMsgGetCoin must be built first.
		new SMsgGetCoin(Msg);
		CAccountData account = Single<CAccountData>.Instance;
		account.SetTotalCountMap(eActionCountType.eACT_TreePlantTime, Msg.PopU32());
		account.SetTotalCountMap(eActionCountType.eACT_TreeFeeTimes, Msg.PopU32());
		GameMain.Instance.SetGodTreeTime();
		EventManage.Instance.NotfyUI("Time", account.m_ucTreeLevel);
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}
	/// <summary>
	/// 限时抽奖积分宝箱: 已开宝箱的标记, 领取后的货币, 物品数, 然后各物品的ID和数量.
	/// </summary>
	public void OnTimedLotteryPointChest(CMsg Msg)
	{
		Single<CAccountData>.Instance.SetTotalCountMap(eActionCountType.eACT_TimedLotteryChest, Msg.PopU32());
		new SMsgGetCoin(Msg);
		byte ucCount = Msg.PopU8();
		// Items are added as they are read, with each ID popped before its count.
		for (byte i = 0; i < ucCount; i++)
		{
			ushort usItemID = Msg.PopU16();
			Single<CAccountData>.Instance.AddItem(usItemID, Msg.PopU16(), true, false);
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (LimitLotteryWindow.Instance != null)
		{
			LimitLotteryWindow.Instance.UpdateFlag();
		}
	}
}
