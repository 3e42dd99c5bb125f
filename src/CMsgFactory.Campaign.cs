/*
 * Handles server messages for entering battles and the city, finishing or sweeping stages, and box
 * and lottery rewards, inside the message factory. Each handler reads fields from the CMsg one
 * after another, so the Pop and Deserialize calls must stay in the order the server writes them.
 * The loading handlers share one pattern: look up the scene config, stamp it with the fight time
 * and the campaign type taken from the message extra byte, pass it to
 * CSceneManager.PrepairEctypeData, then start normal or arena loading. The finish and sweep
 * handlers call LoadReward, which turns server totals into per-fight gains, before they update
 * account state and the result windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// Starts loading a stage from a bare message. The extra byte becomes the scene type and one
	/// u32 becomes the fight time. bTrigger is cleared before StartLoading so that the new scene
	/// starts without a trigger left over from the last one. A result window that is still open is
	/// then hidden.
	/// </summary>
	public void OnEnterEctype(CMsg Msg)
	{
		byte msgExtra = Msg.GetMsgExtra();
		Single<CSceneManager>.Instance.m_SceneData.type = msgExtra;
		Single<CSceneManager>.Instance.m_SceneData.uiFightTime = Msg.PopU32();
		Single<CSceneManager>.Instance.bTrigger = false;
		Single<CSceneManager>.Instance.StartLoading();
		if (WinWindow.Instance != null)
		{
			WinWindow.Instance.HideWinWindow();
		}
	}

	/// <summary>
	/// Places the main role back in the city and picks the home UI for the campaign type named in
	/// the extra byte. For most types OpenHomeMenuID is set only while it is still 0, so a menu
	/// that something else already requested wins over the per-type default. Example: after an
	/// arena fight with OpenHomeMenuID at 0 it becomes 5, but if it was already 7 it stays 7.
	/// </summary>
	public void OnEnterCity(CMsg Msg)
	{
		if (Single<CAccountData>.Instance.bIsFirstLogin)
		{
			GameGlobal.IsFirstStory = false;
			Single<CAccountData>.Instance.bIsFirstLogin = false;
		}
		byte msgExtra = Msg.GetMsgExtra();
		// Random.Range with int arguments excludes the maximum, so each axis gets an offset of 0
		// or 1. Two roles given the same server position can therefore stand slightly apart.
		float pos_x = Msg.PopFloat() + (float)UnityEngine.Random.Range(0, 2);
		float pos_y = Msg.PopFloat() + (float)UnityEngine.Random.Range(0, 2);
		Single<CCityManager>.Instance.MainRole.InitPos(pos_x, pos_y);
		Single<CCityManager>.Instance.MainRole.ResetCamera();
		Single<CSceneManager>.Instance.PlayerBackgroundSound();
		switch ((eCampaignType)msgExtra)
		{
		case eCampaignType.eCT_ECTYPE:
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_ARENA:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 5u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_BOSSTOWER:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 6u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_SPIRITWORLD:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 8u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_FALLENNEST:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 9u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_GOLDENLAND:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 10u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_DEVIL:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 11u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_ZOMBIE:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 12u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_SKULL:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 13u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_EXPEDITION:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 14u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_FRESHENEMY:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 15u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		// The rob case does not touch OpenHomeMenuID. If the home window exists, it reopens the
		// rob panel in fight or revenge mode, chosen by the robFightType that the scene manager
		// kept from the fight.
		case eCampaignType.eCT_ROB:
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			if (HomeWindow.Instance != null)
			{
				if (Single<CSceneManager>.Instance.robFightType == eRobFightType.eRob_Fight)
				{
					PlunderDataManage.Instance.OpenRobPlane(true, false);
				}
				else if (Single<CSceneManager>.Instance.robFightType == eRobFightType.eRevenge_Fight)
				{
					PlunderDataManage.Instance.OpenRobPlane(false, true);
				}
			}
			break;
		case eCampaignType.eCT_BIGBOSS:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 16u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_GUILDEXPLORE:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 17u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_GUILDBOSS:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 18u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_LIFEWELL:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 19u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_TRAP:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 20u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_STORM:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 21u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_SKYCITY:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 22u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		case eCampaignType.eCT_PVP:
			if (Single<CUIManager>.Instance.OpenHomeMenuID == 0u)
			{
				Single<CUIManager>.Instance.OpenHomeMenuID = 23u;
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		default:
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Home;
			break;
		}
		// These steps run for every campaign type, after the UI state has been switched to home.
		Single<CSceneManager>.Instance.AddTrigger(0);
		GameMain.Instance.loadingWindow.Hide();
		// On the first city entry of the session only, the flag is cleared before the two requests
		// are sent, so entering the city again does not send them again.
		if (Single<CAccountData>.Instance.bIsFirstInCity)
		{
			Single<CAccountData>.Instance.bIsFirstInCity = false;
			CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ALL_BONUSEVENT_INFO);
			cMsgPacket.SendMsgToServer(true, 10f, null);
			CMsgPacket cMsgPacket2 = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_FIRST_SEVEN);
			cMsgPacket2.SendMsgToServer(true, 10f, null);
		}
		GameGlobal.IsRealFighter = false;
		// Resetting the campaign type to NONE marks the player as out of any fight.
		Single<CSceneManager>.Instance.m_eCampaignType = eCampaignType.NONE;
	}

	/// <summary>
	/// Arena-style loading for callers that already hold scene data instead of a message. The type
	/// byte is written before PrepairEctypeData so the prepared data carries the right campaign
	/// type.
	/// </summary>
	public void LoadingArena(CSceneData SceneData, eCampaignType campaignType)
	{
		Single<CCityManager>.Instance.Clear();
		SceneData.type = (byte)campaignType;
		Single<CSceneManager>.Instance.PrepairEctypeData(SceneData);
		Single<CUIManager>.Instance.ShowLoadingWindow(false);
		Single<CUIManager>.Instance.ClearCachePopupAssets();
		Single<CSceneManager>.Instance.StartLoadingForArena(campaignType);
	}

	/// <summary>
	/// Loads a normal stage or, for extra byte 13, the story scene through the arena loader. Wire
	/// order: scene id (u16), an HP value (u32) only when the extra byte is 23, then the fight time
	/// (u32).
	/// </summary>
	public void LoadingCampaign(CMsg Msg)
	{
		byte msgExtra = Msg.GetMsgExtra();
		ushort num = Msg.PopU16();
		if (msgExtra == 23)
		{
			Single<CSceneManager>.Instance.curHP = (int)Msg.PopU32();
		}
		uint fightTime = Msg.PopU32();
		// Adds a zero play count for a scene seen for the first time, so later lookups by scene id
		// find an entry.
		if (!Single<CAccountData>.Instance.m_EctypeCountMap.ContainsKey(num))
		{
			Single<CAccountData>.Instance.m_EctypeCountMap.Add(num, 0);
		}
		Single<CCityManager>.Instance.Clear();
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(num);
		// With no config for the scene id, the handler logs and returns without starting any
		// loading.
		if (sceneInfo == null)
		{
			UnityEngine.Debug.LogError("场景不存在,ID:" + num);
			return;
		}
		sceneInfo.uiFightTime = fightTime;
		sceneInfo.type = msgExtra;
		Single<CSceneManager>.Instance.PrepairEctypeData(sceneInfo);
		Single<CUIManager>.Instance.ShowLoadingWindow(false);
		if (msgExtra == 13)
		{
			// The story's hero comes from the guide data (GuideData.txt), as LoadStoryDone builds it.
			Single<CSceneManager>.Instance.SetStroyPlayerInfo(Single<CAccountData>.Instance.Player);
			Single<CUIManager>.Instance.ClearCachePopupAssets();
			Single<CSceneManager>.Instance.StartLoadingForArena(eCampaignType.eCT_STORY);
		}
		else
		{
			Single<CSceneManager>.Instance.StartLoading();
		}
	}

	/// <summary>
	/// Wire order: scene id (u16), a u32 checked against zero, then the fight time (u32). All three
	/// are read before the scene lookup.
	/// </summary>
	public void LoadingArmageddon(CMsg Msg)
	{
		byte msgExtra = Msg.GetMsgExtra();
		ushort num = Msg.PopU16();
		uint num2 = Msg.PopU32();
		uint fightTime = Msg.PopU32();
		UnityEngine.Debug.Log("ID = " + num);
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(num);
		if (sceneInfo == null)
		{
			UnityEngine.Debug.LogError("场景不存在,ID:" + num);
			return;
		}
		// A zero value stops the fight from starting. The UI switches to a message, the fixed text
		// is shown, and the boss info is requested again with the arguments 1 and 3 instead of
		// loading the scene.
		if (num2 <= 0u)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage("Boss已击杀");
			}
			CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO);
			cMsgPacket.PushU32(1u);
			cMsgPacket.PushU32(3u);
			cMsgPacket.SendMsgToServer(true, 10f, null);
			return;
		}
		Single<CUIManager>.Instance.ShowLoadingWindow(false);
		Single<CCityManager>.Instance.Clear();
		sceneInfo.uiFightTime = fightTime;
		sceneInfo.type = msgExtra;
		Single<CSceneManager>.Instance.PrepairEctypeData(sceneInfo);
		Single<CUIManager>.Instance.ClearCachePopupAssets();
		Single<CSceneManager>.Instance.StartLoadingForArena((eCampaignType)msgExtra);
	}

	/// <summary>
	/// Loads an expedition fight. Wire order: scene id, fight time, the helper-friend map, the
	/// invited map (read straight into account data), a member count, then count pairs of player id
	/// and arena member info.
	/// </summary>
	public void LoadingExpedition(CMsg Msg)
	{
		byte msgExtra = Msg.GetMsgExtra();
		ushort num = Msg.PopU16();
		uint fightTime = Msg.PopU32();
		Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
		Msg.Deserialize(ref dictionary);
		Msg.Deserialize(ref Single<CAccountData>.Instance.m_ExpeditionInvitedMap);
		// Every helper key must already be in FriendList. The first unknown id logs and returns,
		// and the member block after it is not read.
		foreach (KeyValuePair<uint, uint> current in dictionary)
		{
			if (!Single<CAccountData>.Instance.FriendList.ContainsKey(current.Key))
			{
				UnityEngine.Debug.LogError("Friend ID:" + current.Key + "is not in FriendList");
				return;
			}
		}
		Dictionary<uint, CArenaMember> dictionary2 = new Dictionary<uint, CArenaMember>();
		ushort num2 = Msg.PopU16();
		// Each member block is a u32 key followed by the fields that SMsgArenaMemberInfo reads.
		// Add throws if the same key appears twice.
		for (int i = 0; i < (int)num2; i++)
		{
			uint key = Msg.PopU32();
			SMsgArenaMemberInfo sMsgArenaMemberInfo = new SMsgArenaMemberInfo(Msg);
			dictionary2.Add(key, sMsgArenaMemberInfo.ArenaMember);
		}
		Single<CSceneManager>.Instance.SetArmageddonFriendsInfo(dictionary);
		Single<CSceneManager>.Instance.SetArenaFriendListInfo(dictionary2);
		// The stage's enemy team, kept from its team window (ENTER_EXPEDITION_MENU), is the fight's opponents.
		Dictionary<uint, CArenaMember> dictionary3 = new Dictionary<uint, CArenaMember>();
		List<CArenaMember> teamData = Single<GameConfig>.Instance.GetExpeditionTeamData(num);
		if (teamData != null)
		{
			// Keyed by uiPlayerID with the indexer, so when two team entries share an id the later
			// one is kept.
			foreach (CArenaMember current in teamData)
			{
				dictionary3[current.uiPlayerID] = current;
			}
		}
		Single<CSceneManager>.Instance.SetArenaOpponentInfo(dictionary3);
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(num);
		if (sceneInfo == null)
		{
			UnityEngine.Debug.LogError("场景不存在,ID:" + num);
			return;
		}
		Single<CUIManager>.Instance.ShowLoadingWindow(false);
		Single<CCityManager>.Instance.Clear();
		sceneInfo.uiFightTime = fightTime;
		sceneInfo.type = msgExtra;
		Single<CSceneManager>.Instance.PrepairEctypeData(sceneInfo);
		Single<CUIManager>.Instance.ClearCachePopupAssets();
		Single<CSceneManager>.Instance.StartLoadingForArena((eCampaignType)msgExtra);
	}

	/// <summary>
	/// Parses a character that came into view and creates it in the city.
	/// </summary>
	public void OnEnterEyeshot(CMsg Msg)
	{
		SMsgS2CEnterEyeshort sMsgS2CEnterEyeshort = new SMsgS2CEnterEyeshort(Msg);
		Single<CCityManager>.Instance.CreateCityCharacter(sMsgS2CEnterEyeshort);
	}

	/// <summary>
	/// Stores the small gift box state. fTimeup turns the server's remaining seconds into an
	/// absolute realtimeSinceStartup value. Example: uiTime 120 received at 30.5 s gives a timeup
	/// of 150.5. The storehouse view, if open, is refreshed with the same box data.
	/// </summary>
	public void OnFirstSmallBox(CMsg Msg)
	{
		Single<CAccountData>.Instance.m_uiEventFlag = Msg.PopU32();
		SMsgGiftBox sMsgGiftBox = new SMsgGiftBox(Msg);
		Single<CAccountData>.Instance.SmallGiftBox.ucCounts = sMsgGiftBox.ucCounts;
		Single<CAccountData>.Instance.SmallGiftBox.ucTotal = sMsgGiftBox.ucTotal;
		Single<CAccountData>.Instance.SmallGiftBox.fTimeup = Time.realtimeSinceStartup + (float)sMsgGiftBox.uiTime;
		if (StorehouseView.Instance != null)
		{
			StorehouseView.Instance.RefreshPlayerInfo();
			StorehouseView.Instance.LoadMysticalView((float)sMsgGiftBox.uiTime);
			StorehouseView.Instance.InitAwarData(sMsgGiftBox);
		}
	}

	/// <summary>
	/// Wire order: event flag, count, total, remaining seconds, then one reward id followed by the
	/// pet data. The reward is added as a pet and, for the storehouse view, shown as a single item
	/// with count 1.
	/// </summary>
	public void OnFirstBigBox(CMsg Msg)
	{
		List<SItemCountInfo> list = new List<SItemCountInfo>();
		Single<CAccountData>.Instance.m_uiEventFlag = Msg.PopU32();
		byte b = Msg.PopU8();
		byte b2 = Msg.PopU8();
		float num = (float)Msg.PopU32();
		Single<CAccountData>.Instance.BigGiftBox.ucCounts = b;
		Single<CAccountData>.Instance.BigGiftBox.ucTotal = b2;
		Single<CAccountData>.Instance.BigGiftBox.fTimeup = Time.realtimeSinceStartup + num;
		ushort usItemId = Msg.PopU16();
		CPetData cPetData = new CPetData(Msg);
		SItemCountInfo item = default(SItemCountInfo);
		item.usItemId = usItemId;
		item.usCount = 1;
		list.Add(item);
		Single<CAccountData>.Instance.AddPet(usItemId, cPetData);
		SMsgGiftBox sMsgGiftBox;
		sMsgGiftBox = new SMsgGiftBox();
		sMsgGiftBox.ucCounts = b;
		sMsgGiftBox.list = list;
		if (StorehouseView.Instance != null)
		{
			StorehouseView.Instance.RefreshPlayerInfo();
			StorehouseView.Instance.LoadDevildomView(num);
			StorehouseView.Instance.InitAwarData(sMsgGiftBox);
		}
	}

	/// <summary>
	/// Reads b reward slots of item id and count. Slots whose id is 0 are not added, but the loop
	/// index i is still passed to AddRewardData, so each reward keeps its slot position. Example:
	/// slots (0,0), (12,3) give one reward shown at index 1.
	/// </summary>
	public void OnTimedLottery(CMsg Msg)
	{
		List<SItemCountInfo> list = new List<SItemCountInfo>();
		byte b = Msg.PopU8();
		for (int i = 0; i < (int)b; i++)
		{
			SItemCountInfo sItemCountInfo = default(SItemCountInfo);
			sItemCountInfo.usItemId = Msg.PopU16();
			sItemCountInfo.usCount = Msg.PopU16();
			if (sItemCountInfo.usItemId != 0)
			{
				Single<CAccountData>.Instance.AddItem(sItemCountInfo.usItemId, sItemCountInfo.usCount, true, false);
				list.Add(sItemCountInfo);
				if (LimitLotteryWindow.Instance != null)
				{
					LimitLotteryWindow.Instance.AddRewardData((ushort)i, sItemCountInfo);
				}
			}
		}
		uint num = Msg.PopU32();
		// Free-draw count and gem total come as absolute values and replace the stored ones; they
		// are not added.
		Single<CAccountData>.Instance.m_TotalCountMap[(ushort)eActionCountType.eACT_TimedLotteryFree] = num;
		if (LimitLotteryWindow.Instance != null)
		{
			LimitLotteryWindow.Instance.m_Middle.RefreshFreeTime();
		}
		GameMain.Instance.SetTimedLotteryFreeTime();
		uint num2 = Msg.PopU32();
		Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = num2;
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		// The old lottery point total is saved before the new one is read over it, so both values
		// are available afterwards.
		Single<CAccountData>.Instance.m_uiBeforeLotteryPoint = Single<CAccountData>.Instance.m_uiLotteryPoint;
		Msg.Deserialize(ref Single<CAccountData>.Instance.m_uiLotteryPoint);
		byte b2 = Msg.PopU8();
		if (LimitLotteryWindow.Instance != null)
		{
			LimitLotteryWindow.Instance.ShowItemUI(b);
			LimitLotteryWindow.Instance.DestroyScoreCell();
		}
		// Asks for a fresh rank list with extra byte 4, pushing 1 and GameGlobal.RankCount, so the
		// score view can refresh after the draw.
		CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_RANKLIST);
		cMsgPacket.SetMsgExtra(4);
		cMsgPacket.PushU32(1u);
		cMsgPacket.PushU32((uint)GameGlobal.RankCount);
		cMsgPacket.SendMsgToServer(true, 10f, null);
	}

	/// <summary>
	/// Reads a reward block and returns it with uiGold and uiGem changed from new totals into
	/// gains. It records the old total, writes the server total, and subtracts. Example: gold 1000
	/// before and 1250 sent gives uiGold 250. The AddCoin calls run first, then the stored total is
	/// overwritten by the server value. Gold's AddCoin runs only when showMessage is true; gem's
	/// always runs.
	/// </summary>
	private SMsgS2CReward LoadReward(CMsg Msg, bool showMessage = true)
	{
		SMsgS2CReward sMsgS2CReward = new SMsgS2CReward(Msg);
		Single<CAccountData>.Instance.m_uiExp = sMsgS2CReward.uiCurExp;
		uint num = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold];
		if (showMessage)
		{
			Single<CAccountData>.Instance.AddCoin(CAccountData.eCoinType.eCT_Gold, (int)sMsgS2CReward.uiGold, true);
		}
		Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = sMsgS2CReward.uiGold;
		num = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] - num;
		sMsgS2CReward.uiGold = num;
		uint num2 = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem];
		Single<CAccountData>.Instance.AddCoin(CAccountData.eCoinType.eCT_Gem, (int)sMsgS2CReward.uiGem, true);
		Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = sMsgS2CReward.uiGem;
		num2 = Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] - num2;
		sMsgS2CReward.uiGem = num2;
		// Reports the gem gain, not the total, to the virtual currency analytics call.
		TDGAVirtualCurrency.OnReward(num2, "副本奖励钻石", false);
		using (Dictionary<ushort, ushort>.Enumerator enumerator = sMsgS2CReward.GetItemMap.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<ushort, ushort> current = enumerator.Current;
				// showMessage is passed on, so sweeps, which call with false, add items without a
				// popup for each item.
				Single<CAccountData>.Instance.AddItem(current.Key, current.Value, true, showMessage);
			}
		}
		Single<CAccountData>.Instance.PopUpAddItemMsg();
		return sMsgS2CReward;
	}

	/// <summary>
	/// Wire order: scene id, a u32 checked against zero, fight time, then a coin block read by
	/// SMsgGetCoin. The coin block is read before any early return.
	/// </summary>
	public void OnBigBossFight(CMsg Msg)
	{
		byte msgExtra = Msg.GetMsgExtra();
		ushort usSceneId = Msg.PopU16();
		uint num = Msg.PopU32();
		uint fightTime = Msg.PopU32();
		SMsgGetCoin sMsgGetCoin = new SMsgGetCoin(Msg);
		CSceneData sceneInfo = Single<GameConfig>.Instance.GetSceneInfo(usSceneId);
		if (sceneInfo == null)
		{
			UnityEngine.Debug.LogError("场景不存在,ID:" + usSceneId);
			return;
		}
		// Zero means no fight. The handler shows localized text 10815, asks again for boss info
		// with 1 and 3, and skips loading.
		if (num <= 0u)
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
			if (MessageWindow.Instance != null)
			{
				MessageWindow.Instance.PopupMessage(Language.Get(10815));
			}
			CMsgPacket cMsgPacket = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_BIGBOSS_INFO);
			cMsgPacket.PushU32(1u);
			cMsgPacket.PushU32(3u);
			cMsgPacket.SendMsgToServer(true, 10f, null);
			return;
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		// IsStartFight is set before loading starts so the limited activity manager sees the fight
		// as begun.
		LimitActivityManage.Instance.IsStartFight = true;
		Single<CUIManager>.Instance.ShowLoadingWindow(false);
		Single<CCityManager>.Instance.Clear();
		sceneInfo.uiFightTime = fightTime;
		sceneInfo.type = msgExtra;
		Single<CSceneManager>.Instance.PrepairEctypeData(sceneInfo);
		Single<CUIManager>.Instance.ClearCachePopupAssets();
		Single<CSceneManager>.Instance.StartLoadingForArena((eCampaignType)msgExtra);
	}

	/// <summary>
	/// Ends a stage. Extra byte 1 takes the win path; any other value shows the lose UI. Both paths
	/// then read a byte and an item id, and remove one of that item when it exists in config.
	/// </summary>
	public void OnFinishEctype(CMsg Msg)
	{
		Single<CFighterManager>.Instance.Player.StopAll();
		Single<CSceneManager>.Instance.StopBackgroundSound();
		if (Msg.GetMsgExtra() == 1)
		{
			// The reward block comes first on the wire, so LoadReward must run before
			// SMsgFinishEctype is parsed.
			SMsgS2CReward sMsgS2CReward = this.LoadReward(Msg, true);
			SMsgFinishEctype sMsgFinishEctype = new SMsgFinishEctype(Msg);
			ushort usSceneID = sMsgFinishEctype.usSceneID;
			Single<CUIManager>.Instance.uiEvaluate = sMsgFinishEctype.uiEvaluate;
			Single<CAccountData>.Instance.SetStarAndChestStatus(sMsgFinishEctype.ucChapterID, sMsgFinishEctype.ucStarFlag);
			Single<CAccountData>.Instance.AddEctypePlayCount(sMsgFinishEctype.usSceneID);
			if (GameMain.Instance.m_Listener != null)
			{
				GameMain.Instance.m_Listener.Invoke(eTaskCompleteType.eCT_PassEctype);
			}
			Single<CAccountData>.Instance.m_usActivityValue = sMsgFinishEctype.usActivityValue;
			Single<CAccountData>.Instance.m_uiBattleValue = sMsgFinishEctype.uiBattleValue;
			CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(sMsgFinishEctype.usHeroId);
			// A missing hero config returns here, before the trailing byte and item id are read,
			// so no item is removed.
			if (heroInfo == null)
			{
				return;
			}
			// The level is compared before m_ucLevel is overwritten. Moving the assignment earlier
			// would make bIsLevelup always false and skip the hero id swap.
			if (sMsgFinishEctype.btLevel != Single<CAccountData>.Instance.m_ucLevel)
			{
				Single<CLevelUpAttribute>.Instance.curHeroID = Single<CAccountData>.Instance.m_usRoleID;
				Single<CLevelUpAttribute>.Instance.nextHeroID = sMsgFinishEctype.usHeroId;
				Single<CAccountData>.Instance.m_usRoleID = sMsgFinishEctype.usHeroId;
			}
			Single<CAccountData>.Instance.bIsLevelup = (sMsgFinishEctype.btLevel != Single<CAccountData>.Instance.m_ucLevel);
			Single<CAccountData>.Instance.m_ucLevel = sMsgFinishEctype.btLevel;
			// RewardArray is reused when it exists and created otherwise, so it is empty
			// afterwards either way.
			if (Single<CUIManager>.Instance.RewardArray != null)
			{
				Single<CUIManager>.Instance.RewardArray.Clear();
			}
			else
			{
				Single<CUIManager>.Instance.RewardArray = new List<SItemCountInfo>();
			}
			List<SItemCountInfo> list = new List<SItemCountInfo>();
			using (Dictionary<ushort, ushort>.Enumerator enumerator = sMsgS2CReward.GetItemMap.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<ushort, ushort> current = enumerator.Current;
					SItemCountInfo item = default(SItemCountInfo);
					item.usItemId = current.Key;
					item.usCount = current.Value;
					list.Add(item);
				}
			}
			byte number = Msg.PopU8();
			Single<CLottery>.Instance.setPrefs(number, Single<CSceneManager>.Instance.GetGiftId());
			// For scene types 11, 15 and 17, the star count is the number of set bits among bits 0
			// to 2 of uiEvaluate. Example: 5 (binary 101) gives 2 stars. The stored best for the
			// scene is raised only when the new count is higher.
			if (Single<CSceneManager>.Instance.m_SceneData.type == 11 || Single<CSceneManager>.Instance.m_SceneData.type == 15 || Single<CSceneManager>.Instance.m_SceneData.type == 17)
			{
				if (!Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(usSceneID))
				{
					Single<CAccountData>.Instance.m_EctypeEvaluateMap[usSceneID] = 0;
				}
				byte b = 0;
				for (byte b2 = 0; b2 < 3; b2 += 1)
				{
					if (GameGlobal.BitIsOn(Single<CUIManager>.Instance.uiEvaluate, (ushort)b2))
					{
						b += 1;
					}
				}
				if (Single<CAccountData>.Instance.m_EctypeEvaluateMap.ContainsKey(usSceneID) && Single<CAccountData>.Instance.m_EctypeEvaluateMap[usSceneID] < b)
				{
					Single<CAccountData>.Instance.m_EctypeEvaluateMap[usSceneID] = b;
				}
			}
			Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskWin;
			if (WinWindow.Instance != null)
			{
				WinWindow.Instance.InitUI(heroInfo, sMsgS2CReward.uiGetExp, sMsgS2CReward.uiGold, sMsgS2CReward.uiGem, list, Single<CUIManager>.Instance.uiEvaluate);
			}
			list.Clear();
			list = null;
		}
		else
		{
			Single<CUIManager>.Instance.UIState = eUIState.eUI_TaskLose;
		}
		byte b3 = Msg.PopU8();
		ushort num = Msg.PopU16();
		CItem itemInfo = Single<GameConfig>.Instance.GetItemInfo(num);
		if (itemInfo == null)
		{
			return;
		}
		// Indexes m_ItemMap directly, so the item id must already be a key there.
		UnityEngine.Debug.Log("Count = " + (ushort)(Single<CAccountData>.Instance.m_ItemMap[num] - 1));
		Single<CAccountData>.Instance.SubItem(num, 1);
	}

	/// <summary>
	/// Applies b sweep runs at once. Each run's reward block is read with LoadReward(false), which
	/// builds a per-run item list and a total per item id. Example: item 7 x2 in run one and x3 in
	/// run two gives a total of 5.
	/// </summary>
	public void OnSweepEctype(CMsg Msg)
	{
		byte b = Msg.PopU8();
		List<List<SItemCountInfo>> list = new List<List<SItemCountInfo>>();
		List<SMsgS2CReward> list2 = new List<SMsgS2CReward>();
		Dictionary<ushort, uint> dictionary = new Dictionary<ushort, uint>();
		for (byte b2 = 0; b2 < b; b2 += 1)
		{
			SMsgS2CReward sMsgS2CReward = this.LoadReward(Msg, false);
			List<SItemCountInfo> list3 = new List<SItemCountInfo>();
			using (Dictionary<ushort, ushort>.Enumerator enumerator = sMsgS2CReward.GetItemMap.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<ushort, ushort> current = enumerator.Current;
					SItemCountInfo item = default(SItemCountInfo);
					item.usItemId = current.Key;
					item.usCount = current.Value;
					list3.Add(item);
					if (!dictionary.ContainsKey(item.usItemId))
					{
						dictionary.Add(item.usItemId, (uint)item.usCount);
					}
					else
					{
						dictionary[item.usItemId] += (uint)item.usCount;
					}
				}
			}
			list.Add(list3);
			list2.Add(sMsgS2CReward);
		}
		// The sweep footer follows all b reward blocks, so it can only be read after the loop.
		SMsgSweepEctype sMsgSweepEctype = new SMsgSweepEctype(Msg);
		// Play count goes up once per run, and the needed item is taken b times in one call when
		// an id is given.
		for (byte b3 = 0; b3 < b; b3 += 1)
		{
			Single<CAccountData>.Instance.AddEctypePlayCount(sMsgSweepEctype.usSceneID);
		}
		if (sMsgSweepEctype.usNeedItemID != 0)
		{
			Single<CAccountData>.Instance.SubItem(sMsgSweepEctype.usNeedItemID, (ushort)b);
		}
		Single<CAccountData>.Instance.m_usActivityValue = sMsgSweepEctype.usActivityValue;
		// Old and new battle values are both kept in CLevelUpAttribute before the account value is
		// replaced, so the change can be shown.
		Single<CLevelUpAttribute>.Instance.curBattleValue = Single<CAccountData>.Instance.m_uiBattleValue;
		Single<CLevelUpAttribute>.Instance.nextBattleValue = sMsgSweepEctype.uiBattleValue;
		Single<CAccountData>.Instance.m_uiBattleValue = sMsgSweepEctype.uiBattleValue;
		CHeroInfo heroInfo = Single<GameConfig>.Instance.GetHeroInfo(sMsgSweepEctype.usHeroId);
		if (heroInfo == null)
		{
			return;
		}
		if (sMsgSweepEctype.btLevel != Single<CAccountData>.Instance.m_ucLevel)
		{
			Single<CLevelUpAttribute>.Instance.curHeroID = Single<CAccountData>.Instance.m_usRoleID;
			Single<CLevelUpAttribute>.Instance.nextHeroID = sMsgSweepEctype.usHeroId;
			Single<CAccountData>.Instance.m_usRoleID = sMsgSweepEctype.usHeroId;
		}
		Single<CAccountData>.Instance.bIsLevelup = (sMsgSweepEctype.btLevel != Single<CAccountData>.Instance.m_ucLevel);
		Single<CAccountData>.Instance.m_ucLevel = sMsgSweepEctype.btLevel;
		// Only these campaign types have trailing fields; the rest return here. For normal,
		// fresh-enemy and senior stages the fields are a lottery byte, a prefs id and an exp card
		// id. Spirit world sends only the first two, and fallen nest sends none.
		eCampaignType msgExtra = (eCampaignType)Msg.GetMsgExtra();
		switch (msgExtra)
		{
		case eCampaignType.eCT_ECTYPE:
		case eCampaignType.eCT_FRESHENEMY:
		case eCampaignType.eCT_SENIOR_ECTYPE:
		{
			byte number = Msg.PopU8();
			ushort prefsID = Msg.PopU16();
			ushort needExpCardId = Msg.PopU16();
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Sweeping;
			if (SweepingWindow.Instance != null)
			{
				Single<CLottery>.Instance.setPrefs(number, prefsID);
				// ChapterWindow is used here without a null check; only SweepingWindow is checked.
				ChapterWindow.Instance.setPlayerCount((int)Single<CAccountData>.Instance.m_EctypeCountMap[sMsgSweepEctype.usSceneID]);
				ChapterWindow.Instance.getWipeCount();
				if (needExpCardId != 0)
				{
					Single<CAccountData>.Instance.SubItem(needExpCardId, (ushort)b);
				}
				ChapterWindow.Instance.UpdateExpCardInfo();
				SweepingWindow.Instance.InitUI(list2, list);
				// The window is given both the per-run data and the per-item totals.
				SweepingWindow.Instance.InitUI(dictionary, list2, list);
				if (PackageWindow.Instance != null)
				{
					using (Dictionary<ushort, uint>.Enumerator enumerator2 = dictionary.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							KeyValuePair<ushort, uint> current2 = enumerator2.Current;
							// The package window, if open, gets the totals, cast down to ushort.
							PackageWindow.Instance.AddItem(current2.Key, (ushort)current2.Value);
							PackageWindow.Instance.refreshEquipCell(current2.Key);
						}
					}
				}
			}
			break;
		}
		case eCampaignType.eCT_SPIRITWORLD:
		{
			byte number2 = Msg.PopU8();
			ushort prefsID2 = Msg.PopU16();
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Sweeping;
			if (SweepingWindow.Instance != null)
			{
				Single<CLottery>.Instance.setPrefs(number2, prefsID2);
				SweepingWindow.Instance.InitUI(list2, list);
				SweepingWindow.Instance.InitUI(dictionary, list2, list);
			}
			if (petMapInfoWindow.Instance != null)
			{
				petMapInfoWindow.Instance.updatePlayCount();
			}
			break;
		}
		case eCampaignType.eCT_FALLENNEST:
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Sweeping;
			if (SweepingWindow.Instance != null)
			{
				SweepingWindow.Instance.InitUI(list2, list);
				SweepingWindow.Instance.InitUI(dictionary, list2, list);
			}
			if (FallenNestInfoWindow.Instance != null)
			{
				FallenNestInfoWindow.Instance.refreshCount();
			}
			break;
		default:
			return;
		}
	}
}
