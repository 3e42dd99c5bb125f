/*
 * Handles the server replies that end or sweep a game mode (arena, PVP, boss tower, campaign
 * stages, guild runs and expeditions), along with the replies for pet mining, resurrection and pet
 * experience. Each handler pops fields from the CMsg one after another and writes the results into
 * the shared CAccountData singleton. It then sets CUIManager's UIState to a win, lose or sweep
 * screen and fills whichever window singletons currently exist. Fields are read in sequence, so
 * the pop order in every handler must match the server's layout, and an early return leaves the
 * rest of the message unread. Small static helpers at the end hide the message window or close the
 * connection for reconnect prompts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// Arena result. The message carries a win byte and the remaining play count, then the new
	/// rank, another u32 and a coin block. A win adds the new level and hero id.
	/// </summary>
	public void OnFinishArena(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		bool flag = Msg.PopU8() == 1;
		Single<CAccountData>.Instance.m_btArenaPlayCount = Msg.PopU8();
		// When the player had already left the arena, the flag is cleared and nothing after the
		// play count is read or shown.
		if (Single<CAccountData>.Instance.isExitArena)
		{
			Single<CAccountData>.Instance.isExitArena = false;
			return;
		}
		Single<CAccountData>.Instance.isExitArena = false;
		uint num = Msg.PopU32();
		uint num2 = Msg.PopU32();
		if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_ArenaRank))
		{
			Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)eActionCountType.eACT_ArenaRank, 0u);
		}
		// Previous rank. A stored 0, such as the entry just added above, counts as 1000, so a
		// first result is compared against 1000.
		uint num3 = (Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_ArenaRank] != 0u) ? Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_ArenaRank] : 1000u;
		// Balance read before SMsgGetCoin parses the coin block. The subtraction below turns it
		// into the change: 300 before and 340 after gives 40.
		uint num4 = Single<CAccountData>.Instance.m_CoinArray[CAccountData.eCoinType.eCT_ArenaPoints.GetHashCode()];
		SMsgGetCoin sMsgGetCoin = new SMsgGetCoin(Msg);
		num4 = Single<CAccountData>.Instance.m_CoinArray[CAccountData.eCoinType.eCT_ArenaPoints.GetHashCode()] - num4;
		if (flag)
		{
			byte b = Msg.PopU8();
			ushort index = Msg.PopU16();
			CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(index);
			if (heroInfo == null)
			{
				return;
			}
			// A level that differs from the stored one counts as a level-up, and the hero id
			// becomes the role id. bIsLevelup must be computed before m_ucLevel is overwritten, or
			// it would always be false.
			if ((int)b != (int)Single<CAccountData>.Instance.m_ucLevel)
			{
				Single<CAccountData>.Instance.m_usRoleID = index;
			}
			Single<CAccountData>.Instance.bIsLevelup = ((int)b != (int)Single<CAccountData>.Instance.m_ucLevel);
			Single<CAccountData>.Instance.m_ucLevel = b;
			Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsWin;
			if (WinWindow.Instance != null)
			{
				// Passes the new rank, the previous rank and the arena points gained.
				WinWindow.Instance.InitUI(heroInfo, num, num3, num4);
			}
			if (Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_ArenaRank))
			{
				// Keeps the smaller, better rank. With a previous value of 1000 and a new rank of
				// 750, 750 is stored. A worse result leaves the old rank.
				Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_ArenaRank] = ((num < num3) ? num : num3);
			}
		}
		else
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsLose;
		}
	}

	/// <summary>
	/// PVP result. Victory is decided by comparing the winner's account id with the player's own,
	/// not by the first byte.
	/// </summary>
	public void OnFinishPVP(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		bool flag = Msg.PopU8() == 1;
		bool flag2 = false;
		uint num = Msg.PopU32();
		Debug.Log(string.Concat(new object[]
		{
			"uiWinnerID = ",
			num,
			"  m_uiAccountID = ",
			Single<CAccountData>.Instance.m_uiAccountID
		}));
		if (num == Single<CAccountData>.Instance.m_uiAccountID)
		{
			flag2 = true;
		}
		// Play count is forced to 10, and the rank candidate is the fixed 10000 instead of a value
		// from the message.
		Single<CAccountData>.Instance.m_btArenaPlayCount = 10;
		uint num2 = 10000u;
		if (!Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_PVPRank))
		{
			Single<CAccountData>.Instance.m_TotalCountMap.Add((ushort)eActionCountType.eACT_PVPRank, 0u);
		}
		uint num3 = (Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_PVPRank] != 0u) ? Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_PVPRank] : 1000u;
		if (flag2)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsWin;
			// On a win the message holds four u32s (won coin id and amount, lost coin id and
			// amount), followed by a reward block.
			uint m_uiCoinID = Msg.PopU32();
			uint m_uiCoinNum = Msg.PopU32();
			uint lostCoinID = Msg.PopU32();
			uint lostCoinNum = Msg.PopU32();
			Debug.Log(string.Concat(new object[]
			{
				"A = ",
				m_uiCoinID,
				"B = ",
				m_uiCoinNum,
				"C = ",
				lostCoinID,
				"D = ",
				lostCoinNum,
				" E = ",
				Time.time
			}));
			SMsgS2CReward s2CReward = new SMsgS2CReward(Msg);
			Single<CAccountData>.Instance.currentPvpWin++;
			CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
			if (heroInfo != null && WinWindow.Instance != null)
			{
				WinWindow.Instance.InitPvP(m_uiCoinID, m_uiCoinNum, lostCoinID, lostCoinNum, s2CReward);
			}
			if (Single<CAccountData>.Instance.m_TotalCountMap.ContainsKey((ushort)eActionCountType.eACT_PVPRank))
			{
				// Stores min(10000, previous rank). With no prior rank the previous value counts
				// as 1000, so 1000 is stored.
				Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_PVPRank] = ((num2 < num3) ? num2 : num3);
			}
		}
		else
		{
			// On a loss the message holds a byte and the end win points instead, and the win
			// streak resets to 0.
			byte b = Msg.PopU8();
			uint num4 = Msg.PopU32();
			Debug.Log("Base = " + b + "  uiEndWinPt = " + num4);
			Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsLose;
			Single<CAccountData>.Instance.currentPvpWin = 0u;
			if (LoseWindow.Instance != null)
			{
				LoseWindow.Instance.PvpLostInfo(num4);
			}
		}
		// Cleanup that runs after either result. If scene 15900 has no config entry, the method
		// returns here and the play count, fighters and textures are left untouched.
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(15900);
		if (sceneInfo == null)
		{
			return;
		}
		Single<CAccountData>.Instance.AddEctypePlayCount(sceneInfo.usID);
		// Stops the player, monsters and alliance units before their textures are released.
		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CFighterManager>.Instance.StopAllMonster();
		Single<CFighterManager>.Instance.StopAllAlliance();
		if (Single<CFighterManager>.Instance.iceTexture != null)
		{
			// Unloads the ice and fossil textures held by CFighterManager. The fields keep their
			// references.
			Resources.UnloadAsset(Single<CFighterManager>.Instance.iceTexture);
		}
		if (Single<CFighterManager>.Instance.fossilTexture != null)
		{
			Resources.UnloadAsset(Single<CFighterManager>.Instance.fossilTexture);
		}
		// Resets the fighter flag and the campaign type so the next scene does not inherit PVP
		// state.
		GameGlobal.IsRealFighter = false;
		Single<CSceneManager>.Instance.m_eCampaignType = eCampaignType.NONE;
	}

	/// <summary>
	/// Arena reports. useArenaCount takes the list size, or 0 when the list is null.
	/// </summary>
	public void OnGetArenaReports(CMsg Msg)
	{
		SMsgS2CArenaReportList sMsgS2CArenaReportList = new SMsgS2CArenaReportList(Msg);
		Single<CAccountData>.Instance.useArenaCount = ((sMsgS2CArenaReportList.m_ArenaReportsList == null) ? (ushort)0 : ((ushort)sMsgS2CArenaReportList.m_ArenaReportsList.Count));
		// A null list shows local text 1511 through the message window instead of the report
		// panel.
		if (sMsgS2CArenaReportList.m_ArenaReportsList == null)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage(Single<CUIManager>.Instance.localText(1511));
			}
			return;
		}
		if (AthleticsWindow.Instance != null)
		{
			AthleticsWindow.Instance.fightingReport.gameObject.SetActive(true);
			AthleticsWindow.Instance.fightingReport.InitData(sMsgS2CArenaReportList.m_ArenaReportsList);
		}
	}

	/// <summary>
	/// Boss tower result. A first byte above 1 counts as a win, and 0 or 1 gives the lose screen.
	/// </summary>
	public void OnFinishBossTower(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		uint num = Msg.PopU8();
		if (num > 1u)
		{
			// Win layout: tower level, index in level, a byte, ectype id, a byte, a reward block,
			// the new level and the hero id.
			byte value = Msg.PopU8();
			byte value2 = Msg.PopU8();
			byte b = Msg.PopU8();
			ushort usEctypeId = Msg.PopU16();
			byte b2 = Msg.PopU8();
			SMsgS2CReward sMsgS2CReward = this.LoadReward(Msg, true);
			// Tower position and play count are stored before the hero lookup, so they persist
			// even when the hero id has no config and the method returns early.
			Single<CAccountData>.Instance.m_ucTowerLevel = value;
			Single<CAccountData>.Instance.m_ucTowerIndexInLevel = value2;
			byte b3 = Msg.PopU8();
			ushort index = Msg.PopU16();
			Single<CAccountData>.Instance.AddEctypePlayCount(usEctypeId);
			CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(index);
			if (heroInfo == null)
			{
				return;
			}
			if ((int)b3 != (int)Single<CAccountData>.Instance.m_ucLevel)
			{
				Single<CAccountData>.Instance.m_usRoleID = index;
			}
			Single<CAccountData>.Instance.bIsLevelup = ((int)b3 != (int)Single<CAccountData>.Instance.m_ucLevel);
			Single<CAccountData>.Instance.m_ucLevel = b3;
			Single<CUIManager>.Instance.UIState = eUIState.eUI_BossTowerWin;
			if (WinWindow.Instance != null)
			{
				// The raw result byte is passed along with the reward parts.
				WinWindow.Instance.InitUI(heroInfo, sMsgS2CReward.GetItemMap, sMsgS2CReward.uiGetExp, sMsgS2CReward.uiGold, sMsgS2CReward.uiGem, num);
			}
		}
		else
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_BossTowerLose;
		}
	}

	/// <summary>
	/// Sweep of several boss tower runs. The message holds a run count, one reward per run, then a
	/// byte, the ectype id and a byte.
	/// </summary>
	public void OnSweepBossTower(CMsg Msg)
	{
		byte b = Msg.PopU8();
		List<SMsgS2CReward> list = new List<SMsgS2CReward>((int)b);
		Dictionary<ushort, uint> dictionary = new Dictionary<ushort, uint>();
		for (byte b2 = 0; b2 < b; b2 += 1)
		{
			SMsgS2CReward item = this.LoadReward(Msg, false);
			list.Add(item);
		}
		byte num = Msg.PopU8();
		ushort usEctypeId = Msg.PopU16();
		byte b3 = Msg.PopU8();
		// Adds one play count per swept run, so a count of 3 adds 3.
		for (byte b4 = 0; b4 < b; b4 += 1)
		{
			Single<CAccountData>.Instance.AddEctypePlayCount(usEctypeId);
		}
		List<List<SItemCountInfo>> list2 = new List<List<SItemCountInfo>>();
		// Builds a per-run item list and a running total per item id. If two runs each give item 5
		// ×3, item 5's total is 6.
		for (int i = 0; i < list.Count; i++)
		{
			List<SItemCountInfo> list3 = new List<SItemCountInfo>();
			SMsgS2CReward sMsgS2CReward = list[i];
			foreach (KeyValuePair<ushort, ushort> current in sMsgS2CReward.GetItemMap)
			{
				SItemCountInfo sItemCountInfo = new SItemCountInfo();
				sItemCountInfo.usItemId = current.Key;
				sItemCountInfo.usCount = current.Value;
				if (!dictionary.ContainsKey(sItemCountInfo.usItemId))
				{
					dictionary.Add(sItemCountInfo.usItemId, (uint)sItemCountInfo.usCount);
				}
				else
				{
					dictionary[sItemCountInfo.usItemId] += (uint)sItemCountInfo.usCount;
				}
				list3.Add(sItemCountInfo);
			}
			list2.Add(list3);
		}
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Sweeping;
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (SweepingWindow.Instance != null)
		{
			// Both overloads receive the per-run rewards and item lists, and the second also
			// receives the totals.
			SweepingWindow.Instance.InitUI(list, list2);
			SweepingWindow.Instance.InitUI(dictionary, list, list2);
		}
		if (BossTowerWindow.Instance != null)
		{
			// Refreshes the selected tower's attempt count and label so they reflect the new play
			// count.
			BossTowerWindow.Instance.ShowDareCount(BossTowerWindow.Instance.selectBossTowerInfo);
			BossTowerWindow.Instance.selectBar.SetLableCount(usEctypeId);
			BossTowerWindow.Instance.RefreshPlayerInfo();
		}
	}

	/// <summary>
	/// Campaign finish. The message extra is the evaluation value. A value of 0 returns before
	/// anything else is read, leaving account data unchanged.
	/// </summary>
	public void OnFinishSpiritWorld(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		if (Msg.GetMsgExtra() == 0)
		{
			return;
		}
		Single<CUIManager>.Instance.uiEvaluate = Msg.GetMsgExtra();
		byte value = Msg.PopU8();
		ushort num;
		ushort num2 = 0;
		byte type = Single<CSceneManager>.Instance.m_SceneData.type;
		// Chooses num, the key for remaining counts. The listed types share a fixed key whatever
		// the scene. For FALLENNEST, TRAP, STORM, SKYCITY and SPIRITWORLD, num2 takes the scene
		// id, so stars are tracked per scene while the count is shared. Unlisted types key both by
		// scene id.
		switch ((eCampaignType)type)
		{
		case eCampaignType.eCT_DEVIL:
			num = 11200;
			break;
		case eCampaignType.eCT_ZOMBIE:
			num = 11210;
			break;
		case eCampaignType.eCT_SKULL:
			num = 11220;
			break;
		case eCampaignType.eCT_EXPEDITION:
			num = 13000;
			break;
		case eCampaignType.eCT_FALLENNEST:
			num = 11500;
			num2 = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		case eCampaignType.eCT_GOLDENLAND:
			num = 11600;
			break;
		case eCampaignType.eCT_LIFEWELL:
			num = 15100;
			break;
		case eCampaignType.eCT_FRESHENEMY:
			num = 12701;
			break;
		case eCampaignType.eCT_TRAP:
			num = 15200;
			num2 = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		case eCampaignType.eCT_STORM:
			num = 15300;
			num2 = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		case eCampaignType.eCT_SKYCITY:
			num = 15800;
			num2 = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		case eCampaignType.eCT_SPIRITWORLD:
			num = 11100;
			num2 = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		default:
			num = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		}
		// The remaining count is overwritten with the server's value, not added to it.
		if (Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(num))
		{
			Single<CAccountData>.Instance.m_EctypeCountMap[num] = value;
		}
		else
		{
			Single<CAccountData>.Instance.m_EctypeCountMap.Add(num, value);
		}
		// Ensures the evaluation entry exists at 0 so the best-star comparison below finds it.
		if (num2 == 0)
		{
			if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(num))
			{
				Single<CAccountData>.Instance.m_EctypeEvaluateMap[num] = 0;
			}
		}
		else if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(num2))
		{
			Single<CAccountData>.Instance.m_EctypeEvaluateMap[num2] = 0;
		}
		// Read order: activity value, reward, level, hero id, battle value.
		Single<CAccountData>.Instance.m_usActivityValue = Msg.PopU16();
		SMsgS2CReward sMsgS2CReward = this.LoadReward(Msg, true);
		byte b = Msg.PopU8();
		Single<CAccountData>.Instance.bIsLevelup = ((int)b != (int)Single<CAccountData>.Instance.m_ucLevel);
		ushort num3 = Msg.PopU16();
		// curHeroID must be captured before m_usRoleID is replaced by the new hero id.
		if ((int)b != (int)Single<CAccountData>.Instance.m_ucLevel)
		{
			Single<CLevelUpAttribute>.Instance.curHeroID = Single<CAccountData>.Instance.m_usRoleID;
			Single<CLevelUpAttribute>.Instance.nextHeroID = num3;
			Single<CAccountData>.Instance.m_usRoleID = num3;
		}
		Single<CAccountData>.Instance.m_ucLevel = b;
		Single<CAccountData>.Instance.m_uiBattleValue = Msg.PopU32();
		// Uses the role id, which may have just been updated. An unknown hero returns after the
		// account fields are already written.
		CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(Single<CAccountData>.Instance.m_usRoleID);
		if (heroInfo == null)
		{
			return;
		}
		List<SItemCountInfo> list = new List<SItemCountInfo>();
		foreach (KeyValuePair<ushort, ushort> current in sMsgS2CReward.GetItemMap)
		{
			SItemCountInfo sItemCountInfo = new SItemCountInfo();
			sItemCountInfo.usItemId = current.Key;
			sItemCountInfo.usCount = current.Value;
			list.Add(sItemCountInfo);
		}
		Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;
		if (WinWindow.Instance != null)
		{
			byte b2 = 0;
			// Counts how many of indices 0, 1 and 2 BitIsOn reports as set, giving 0–3 stars.
			for (int i = 0; i < 3; i++)
			{
				if (GameGlobal.BitIsOn(Single<CUIManager>.Instance.uiEvaluate, (ushort)((byte)i)))
				{
					b2 += 1;
				}
			}
			// The stored evaluation only ever rises. This update sits inside the WinWindow check,
			// so it happens only while that window exists.
			if (num2 != 0)
			{
				if (Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(num2) && (int)Single<CAccountData>.Instance.m_EctypeEvaluateMap[num2] < (int)b2)
				{
					Single<CAccountData>.Instance.m_EctypeEvaluateMap[num2] = b2;
				}
			}
			else if (Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(num) && (int)Single<CAccountData>.Instance.m_EctypeEvaluateMap[num] < (int)b2)
			{
				Single<CAccountData>.Instance.m_EctypeEvaluateMap[num] = b2;
			}
			WinWindow.Instance.InitUI(heroInfo, sMsgS2CReward.uiGetExp, sMsgS2CReward.uiGold, sMsgS2CReward.uiGem, list, Single<CUIManager>.Instance.uiEvaluate);
		}
	}

	/// <summary>
	/// Guild run finish. It mirrors the campaign handler, but num2 is the guild-activity coins
	/// gained, measured as the balance change across SMsgGetCoin.
	/// </summary>
	public void OnFinishGuild(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		if (Msg.GetMsgExtra() == 0)
		{
			return;
		}
		Single<CUIManager>.Instance.uiEvaluate = Msg.GetMsgExtra();
		byte value = Msg.PopU8();
		uint num = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity];
		SMsgGetCoin sMsgGetCoin = new SMsgGetCoin(Msg);
		int num2 = (int)(Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_GuildActivity] - num);
		ushort num3;
		byte type = Single<CSceneManager>.Instance.m_SceneData.type;
		// Unlike the campaign handler there is no per-scene evaluation key, and SKYCITY and
		// SPIRITWORLD fall to the default scene id.
		switch ((eCampaignType)type)
		{
		case eCampaignType.eCT_DEVIL:
			num3 = 11200;
			break;
		case eCampaignType.eCT_ZOMBIE:
			num3 = 11210;
			break;
		case eCampaignType.eCT_SKULL:
			num3 = 11220;
			break;
		case eCampaignType.eCT_EXPEDITION:
			num3 = 13000;
			break;
		case eCampaignType.eCT_FALLENNEST:
			num3 = 11500;
			break;
		case eCampaignType.eCT_GOLDENLAND:
			num3 = 11600;
			break;
		case eCampaignType.eCT_LIFEWELL:
			num3 = 15100;
			break;
		case eCampaignType.eCT_FRESHENEMY:
			num3 = 12701;
			break;
		case eCampaignType.eCT_TRAP:
			num3 = 15200;
			break;
		case eCampaignType.eCT_STORM:
			num3 = 15300;
			break;
		default:
			num3 = Single<CSceneManager>.Instance.m_SceneData.usID;
			break;
		}
		if (Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(num3))
		{
			Single<CAccountData>.Instance.m_EctypeCountMap[num3] = value;
		}
		else
		{
			Single<CAccountData>.Instance.m_EctypeCountMap.Add(num3, value);
		}
		if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(num3))
		{
			Single<CAccountData>.Instance.m_EctypeEvaluateMap[num3] = 0;
		}
		Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;
		if (WinWindow.Instance != null)
		{
			byte b = 0;
			for (int i = 0; i < 3; i++)
			{
				if (GameGlobal.BitIsOn(Single<CUIManager>.Instance.uiEvaluate, (ushort)((byte)i)))
				{
					b += 1;
				}
			}
			// As in the campaign handler, only raises the stored stars and only while WinWindow
			// exists.
			if (Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(num3) && (int)Single<CAccountData>.Instance.m_EctypeEvaluateMap[num3] < (int)b)
			{
				Single<CAccountData>.Instance.m_EctypeEvaluateMap[num3] = b;
			}
			WinWindow.Instance.InitUI((int)b, num2, eSceneSegmen.eGuildExplore, null);
		}
	}

	/// <summary>
	/// Reads nothing from the message and shows the win window with fixed values 3 and 0.
	/// </summary>
	public void OnFinishArmageddon(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;
		if (WinWindow.Instance != null)
		{
			WinWindow.Instance.InitUI(3, 0, eSceneSegmen.eBigBossIDStart, null);
		}
	}

	/// <summary>
	/// Expedition finish. The first byte is the evaluation, and the invited map is deserialized
	/// before the branch, so it updates on both win and loss.
	/// </summary>
	public void OnFinishExpedition(CMsg Msg)
	{
		Single<CSceneManager>.Instance.StopBackgroundSound();
		byte b = Msg.PopU8();
		Msg.Deserialize(ref Single<CAccountData>.Instance.m_ExpeditionInvitedMap);
		if (b != 0)
		{
			Single<CUIManager>.Instance.uiEvaluate = b;
			Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;
			if (WinWindow.Instance != null)
			{
				WinWindow.Instance.InitUI(b);
			}
		}
		else
		{
			// A zero evaluation is a loss, and only then is play count 13001 incremented.
			Single<CAccountData>.Instance.AddEctypePlayCount(13001);
			Single<CUIManager>.Instance.UIState = eUIState.eUI_AthleticsLose;
		}
	}

	/// <summary>
	/// Expedition sweep. Each run holds a reward block, then gold and dream-stone u32s that are
	/// credited directly to the coin array.
	/// </summary>
	public void OnSweepExpedition(CMsg Msg)
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_YZSweep;
		byte b = Msg.PopU8();
		List<List<SItemCountInfo>> list = new List<List<SItemCountInfo>>();
		List<SMsgS2CReward> list2 = new List<SMsgS2CReward>((int)b);
		Dictionary<ushort, uint> dictionary = new Dictionary<ushort, uint>();
		Dictionary<uint, uint> dictionary2 = new Dictionary<uint, uint>();
		for (byte b2 = 0; b2 < b; b2 += 1)
		{
			SMsgS2CReward sMsgS2CReward = new SMsgS2CReward(Msg);
			List<SItemCountInfo> list3 = new List<SItemCountInfo>();
			uint num = Msg.PopU32();
			uint num2 = Msg.PopU32();
			Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] += num;
			Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_DreamStone] += num2;
			// Gold and dream stone are also added to the run's item map so they appear alongside
			// ordinary items.
			if (num2 > 0u)
			{
				sMsgS2CReward.GetItemMap.Add(GameGlobal.DreamItemID, (ushort)num2);
			}
			if (num > 0u)
			{
				// dictionary2 holds only the current run's gold and is overwritten every run.
				if (dictionary2.ContainsKey((uint)GameGlobal.goldItemID))
				{
					dictionary2[(uint)GameGlobal.goldItemID] = num;
				}
				else
				{
					dictionary2.Add((uint)GameGlobal.goldItemID, num);
				}
				sMsgS2CReward.GetItemMap.Add(GameGlobal.goldItemID, (ushort)num);
			}
			foreach (KeyValuePair<ushort, ushort> current in sMsgS2CReward.GetItemMap)
			{
				SItemCountInfo sItemCountInfo = new SItemCountInfo();
				sItemCountInfo.usItemId = current.Key;
				sItemCountInfo.usCount = current.Value;
				// For gold, the total is built from dictionary2's full u32 amount instead of the
				// 16-bit item count. Runs giving 100 and then 50 gold total 150.
				if (!dictionary.ContainsKey(sItemCountInfo.usItemId))
				{
					if (sItemCountInfo.usItemId == GameGlobal.goldItemID)
					{
						dictionary.Add(GameGlobal.goldItemID, dictionary2[(uint)GameGlobal.goldItemID]);
					}
					else
					{
						dictionary.Add(sItemCountInfo.usItemId, (uint)sItemCountInfo.usCount);
					}
				}
				else if (sItemCountInfo.usItemId != GameGlobal.goldItemID)
				{
					dictionary[sItemCountInfo.usItemId] += (uint)sItemCountInfo.usCount;
				}
				else
				{
					dictionary[GameGlobal.goldItemID] += dictionary2[(uint)GameGlobal.goldItemID];
				}
				list3.Add(sItemCountInfo);
			}
			list.Add(list3);
			list2.Add(sMsgS2CReward);
		}
		// Trailing fields: expedition count, bonus count, then the remaining count stored under
		// 13001.
		uint num3 = Msg.PopU32();
		uint num4 = Msg.PopU32();
		byte value = Msg.PopU8();
		Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_ExpeditionBonus] = num4;
		Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_Expedition] = num3;
		Single<CAccountData>.Instance.m_EctypeCountMap[13001] = value;
		// Tells listening UI that a sweep finished.
		EventManage.Instance.NotfyUI(new object[]
		{
			"Sweep"
		});
		if (SweepingWindow.Instance != null)
		{
			SweepingWindow.Instance.InitUI(list2, list);
			SweepingWindow.Instance.InitUI(dictionary, list2, list);
		}
	}

	/// <summary>
	/// Mine list. The message holds a count, then per mine a location key and four fields. Keys are
	/// overwritten, and mines absent from the message stay in the map.
	/// </summary>
	public void OnEnterFam(CMsg Msg)
	{
		ushort num = Msg.PopU16();
		for (ushort num2 = 0; num2 < num; num2 += 1)
		{
			ushort key = Msg.PopU16();
			CPetMines value = new CPetMines();
			Msg.Deserialize(ref value.ucType).Deserialize(ref value.usPetID).Deserialize(ref value.uiMiningStartTime).Deserialize(ref value.uiMiningEndTime);
			Single<CAccountData>.Instance.m_MinesMap[key] = value;
		}
		// Server time used below to decide whether any mining has ended.
		uint trialTime = Msg.PopU32();
		if (MiningWindow.Instance != null)
		{
			MiningWindow.Instance.ResetMiningItem();
			MiningWindow.Instance.updateItem(trialTime);
		}
		if (HomeWindow.Instance != null && HomeWindow.Instance.secretAreaButton != null)
		{
			BtnItem component = HomeWindow.Instance.secretAreaButton.GetComponent<BtnItem>();
			// Clears the red point on the secret-area and intensify buttons once the secret area
			// is open.
			if (component.m_levelInfo.isOpen)
			{
				HomeWindow.Instance.ShowRedPoint(false, new GameObject[]
				{
					HomeWindow.Instance.secretAreaButton,
					HomeWindow.Instance.intensifyBarButton
				});
			}
		}
		// The first occupied mine whose end time is at or before trialTime lights the trial red
		// point and returns. If none qualifies, the point is cleared.
		foreach (KeyValuePair<ushort, CPetMines> current in Single<CAccountData>.Instance.m_MinesMap)
		{
			if (current.Value.usPetID != 0)
			{
				if (current.Value.uiMiningEndTime <= trialTime)
				{
					if (HomeWindow.Instance != null)
					{
						HomeWindow.Instance.OnRefreshTrialRedPoint(true);
					}
					return;
				}
			}
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.OnRefreshTrialRedPoint(false);
		}
	}

	/// <summary>
	/// Mining start. The message holds location, pet id and a mine block.
	/// </summary>
	public void OnStartPetMining(CMsg Msg)
	{
		ushort usLocation = Msg.PopU16();
		ushort usPetID = Msg.PopU16();
		SMsgPetMines sMsgPetMines = new SMsgPetMines(Msg);
		if (Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usPetID))
		{
			// Turns on bit 10 of the pet's state, the same bit the mining finish turns off.
			Single<CAccountData>.Instance.m_PetDataDic[usPetID].uiState = GameGlobal.SetBit(Single<CAccountData>.Instance.m_PetDataDic[usPetID].uiState, 10, true);
		}
		if (MiningWindow.Instance != null)
		{
			MiningWindow.Instance.onClickPetBack(null);
			MiningWindow.Instance.enterFam();
			MiningWindow.Instance.RefreshDoorState(usLocation, DoorAniState.Open);
		}
	}

	/// <summary>
	/// Mining finish. The message holds a reward block, then location, pet id, item id and item
	/// count.
	/// </summary>
	public void OnFinishPetMining(CMsg Msg)
	{
		SMsgS2CReward sMsgS2CReward = this.LoadReward(Msg, true);
		ushort num = Msg.PopU16();
		ushort usPetID = Msg.PopU16();
		ushort usItemID = Msg.PopU16();
		ushort num2 = Msg.PopU16();
		if (Single<CAccountData>.Instance.m_MinesMap.ContainsKey(num))
		{
			// Type 0 mines only refresh player info. Type 1 mines grant the item when the count is
			// nonzero and pop up a notice.
			if (Single<CAccountData>.Instance.m_MinesMap[num].ucType == 0)
			{
				if (HomeWindow.Instance != null)
				{
					HomeWindow.Instance.RefreshPlayerInfo();
				}
			}
			else if (Single<CAccountData>.Instance.m_MinesMap[num].ucType == 1 && num2 != 0)
			{
				Single<CAccountData>.Instance.AddItem(usItemID, num2, true, true);
				Single<CAccountData>.Instance.PopUpAddItemMsg();
			}
			// The mine entry is removed only when it exists, and the pet bit is cleared either
			// way.
			Single<CAccountData>.Instance.m_MinesMap.Remove(num);
		}
		if (Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(usPetID))
		{
			Single<CAccountData>.Instance.m_PetDataDic[usPetID].uiState = GameGlobal.SetBit(Single<CAccountData>.Instance.m_PetDataDic[usPetID].uiState, 10, false);
		}
		if (MiningWindow.Instance != null)
		{
			MiningWindow.Instance.enterFam();
			MiningWindow.Instance.RefreshDoorState(num, DoorAniState.Close);
		}
	}

	/// <summary>
	/// Resurrection. The message extra selects payment: 1 means a coin block, otherwise an item id
	/// and count that are subtracted from the inventory. A u16 is read first in both cases.
	/// </summary>
	public void OnResurrection(CMsg Msg)
	{
		bool flag = Msg.GetMsgExtra() == 1;
		ushort num = Msg.PopU16();
		if (flag)
		{
			SMsgGetCoin sMsgGetCoin = new SMsgGetCoin(Msg);
		}
		else
		{
			ushort num2 = Msg.PopU16();
			ushort num3 = Msg.PopU16();
			Single<CAccountData>.Instance.SubItem(num2, num3);
		}
	}

	/// <summary>
	/// Pet experience. Applies only to a pet already in m_PetDataDic. It consumes the used item,
	/// then copies the new level and exp.
	/// </summary>
	public void OnAddPetExp(CMsg Msg)
	{
		SMsgAddPetExp sMsgAddPetExp = new SMsgAddPetExp(Msg);
		if (Single<CAccountData>.Instance.m_PetDataDic.ContainsKey(sMsgAddPetExp.usPetID))
		{
			bool flag = sMsgAddPetExp.ucPetLV > Single<CAccountData>.Instance.m_PetDataDic[sMsgAddPetExp.usPetID].btLevel;
			Single<CAccountData>.Instance.m_PetDataDic[sMsgAddPetExp.usPetID].btLevel = sMsgAddPetExp.ucPetLV;
			CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(sMsgAddPetExp.usUseItemID);
			if (Single<CAccountData>.Instance == null)
			{
				return;
			}
			if (Single<CAccountData>.Instance.m_ItemMap == null)
			{
				return;
			}
			Single<CAccountData>.Instance.SubItem(sMsgAddPetExp.usUseItemID, sMsgAddPetExp.usItemCounts);
			if (Single<CAccountData>.Instance.m_PetDataDic != null)
			{
				Single<CAccountData>.Instance.m_PetDataDic[sMsgAddPetExp.usPetID].btLevel = sMsgAddPetExp.ucPetLV;
				Single<CAccountData>.Instance.m_PetDataDic[sMsgAddPetExp.usPetID].uiExp = sMsgAddPetExp.uiPetExp;
			}
			if (PetLvUp.Instance != null)
			{
				int num = 0;
				// UpDatePet gets a zero counter by reference.
				PetLvUp.Instance.UpDatePet(ref num);
			}
			if (PetWindow.Instance != null)
			{
				PetWindow.Instance.RefreshUI();
			}
		}
	}

	/// <summary>
	/// Reconnect confirmation. Hides the loading UI, closes the connection, then starts the
	/// message-again flow with true.
	/// </summary>
	private static void OnReconnectConfirmed()
	{
		GameMain.Instance.loadData.SetActive(false);
		GameMain.Instance.loadingWindow.gameObject.SetActive(false);
		MGUtility.CloseConnected();
		GameMain.Instance.OnMessageAgainEvent(true);
	}

	/// <summary>
	/// Closes the connection and hides the message window along with its mask.
	/// </summary>
	private static void OnDisconnectAndHideMessage()
	{
		MGUtility.CloseConnected();
		MessageWindow.Instance.maskUI.gameObject.SetActive(false);
		MessageWindow.Instance.Hide();
	}

	private static void OnHideMessage()
	{
		MessageWindow.Instance.maskUI.gameObject.SetActive(false);
		MessageWindow.Instance.Hide();
	}

	private static void OnHideMessageAgain()
	{
		MessageWindow.Instance.maskUI.gameObject.SetActive(false);
		MessageWindow.Instance.Hide();
	}

	/// <summary>
	/// Same steps as the reconnect confirmation, preceded by resetting the message panel's sorting
	/// order to 0.
	/// </summary>
	private static void OnReconnectResetPanel()
	{
		MessageWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;
		GameMain.Instance.loadData.SetActive(false);
		GameMain.Instance.loadingWindow.gameObject.SetActive(false);
		MGUtility.CloseConnected();
		GameMain.Instance.OnMessageAgainEvent(true);
	}
}
