/*
 * Handles replies for bag, purchase, title, VIP, player-view and welfare messages. It updates the
 * CAccountData singleton, the UI manager's shared lists and game config objects, then asks the
 * affected windows to redraw. Each handler pops its fields in wire order. Where the server sends a
 * new total, such as gold, gems or stamina, the stored value is overwritten with it; consumed
 * items are subtracted as deltas. HomeWindow is refreshed whenever it exists, while most other
 * windows only refresh when active.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 出售物品的回复 (SelectEquipWindow, AutoSellWindow): 金币的新总数, 再是卖掉的物品 (ID, 数量).
	/// 物品从背包减去, 背包的格子随之刷新, 金币弹出增加的数目, 主界面刷新.
	/// </summary>
	public void OnSellItem(CMsg Msg)
	{
		// uiGold is the new gold total, not the amount earned from the sale.
		uint uiGold = Msg.PopU32();
		Dictionary<ushort, ushort> sellItems = Msg.PopDic<ushort, ushort>();
		foreach (KeyValuePair<ushort, ushort> kvp in sellItems)
		{
			Single<CAccountData>.Instance.SubItem(kvp.Key, kvp.Value);
		}
		// AddCoin runs first, and then the stored gold is set to the reply's total. The final
		// stored value is therefore always uiGold, whatever AddCoin added.
		Single<CAccountData>.Instance.AddCoin(CAccountData.eCoinType.eCT_Gold, (int)uiGold, true);
		Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = uiGold;
		if (PackageWindow.Instance != null && PackageWindow.Instance.m_rootSelectEquip != null)
		{
			PackageWindow.Instance.m_rootSelectEquip.Hide();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}

	/// <summary>
	/// 分解物品与打开礼包碎片的回复 (SelectEquipWindow): 用掉的物品 ID 与数量, 再是得到的物品 (ID, 数量).
	/// </summary>
	public void OnBreakChips(CMsg Msg)
	{
		// The used item and the reward map are both read before any account change.
		ushort usItemID = Msg.PopU16();
		ushort usNum = Msg.PopU16();
		Dictionary<ushort, ushort> getItems = Msg.PopDic<ushort, ushort>();
		Single<CAccountData>.Instance.SubItem(usItemID, usNum);
		foreach (KeyValuePair<ushort, ushort> kvp in getItems)
		{
			// Rewards are added with both flags set, and a single PopUpAddItemMsg call follows the
			// loop.
			Single<CAccountData>.Instance.AddItem(kvp.Key, kvp.Value, true, true);
		}
		Single<CAccountData>.Instance.PopUpAddItemMsg();
		if (PackageWindow.Instance != null && PackageWindow.Instance.m_rootSelectEquip != null)
		{
			PackageWindow.Instance.m_rootSelectEquip.Hide();
		}
	}

	/// <summary>
	/// 使用物品的回复 (EnergyItem, SelectEquipWindow): 用掉的物品 ID 与数量. 体力药水加上它的体力值, 背包与体力界面随之刷新.
	/// </summary>
	public void OnUseItem(CMsg Msg)
	{
		ushort usItemID = Msg.PopU16();
		ushort usNum = Msg.PopU16();
		// The item config is looked up once. A missing entry skips the stamina gain, but the items
		// are still subtracted.
		CItem item = Single<GameConfig>.Instance.GetItemInfo(usItemID);
		Single<CAccountData>.Instance.SubItem(usItemID, usNum);
		if (item != null && item.btType == (byte)eEquip.eEquip_StaminaPotion)
		{
			// The stamina gained is the potion's value times the count, cast to ushort. For
			// example, 30 per potion with 2 used gives 60.
			Single<CAccountData>.Instance.AddActivityValue((ushort)(item.usGetActivityValue * usNum));
		}
		if (MapEnergy.Instance != null && MapEnergy.Instance.gameObject.activeSelf)
		{
			MapEnergy.Instance.SetUI();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}

	/// <summary>
	/// 购买次数的回复 (TopupWindow, EnergyItem): extra 为购买类型 (eBuyCountType); 今天已买的次数, 再是钻石, 金币与体力的新数目.
	/// 打开的窗口刷新次数与价格 (CUIManager.RefreshCount), 金币弹出增加的数目.
	/// </summary>
	public void OnBuyCounts(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// The message extra is the purchase type. It keys the daily count map, and the same extra
		// selects the case in the switch below.
		account.m_BuyCountMap[Msg.GetMsgExtra()] = Msg.PopU8();
		// Gems, gold and stamina arrive as new totals and are stored directly; gold also passes
		// through AddCoin before being overwritten.
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = Msg.PopU32();
		uint uiGold = Msg.PopU32();
		account.AddCoin(CAccountData.eCoinType.eCT_Gold, (int)uiGold, true);
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = uiGold;
		account.m_usActivityValue = Msg.PopU16();
		Single<CUIManager>.Instance.RefreshCount();
		// 买到的挑战次数: 该副本窗口的剩余次数加一
		switch ((eBuyCountType)Msg.GetMsgExtra())
		{
		case eBuyCountType.eBCT_FallenNest: if (FallenNestInfoWindow.Instance != null) FallenNestInfoWindow.Instance.AddScenePlayerCount(); break;
		case eBuyCountType.eBCT_DarkDoor: if (DarkPortalWindow.Instance != null) DarkPortalWindow.Instance.AddScenePlayerCount(); break;
		case eBuyCountType.eBCT_ProtectBase: if (GoldNationWindow.Instance != null) GoldNationWindow.Instance.AddScenePlayerCount(); break;
		case eBuyCountType.eBCT_Armageddon: if (LayoutLastDayBattle.Instance != null) LayoutLastDayBattle.Instance.UpdataBuyLastDayCount(); break;
		case eBuyCountType.eBCT_SpiritWorld: Single<CAccountData>.Instance.SubEctypePlayCount(SceneTypeDef.PetMap); if (petMapInfoWindow.Instance != null) petMapInfoWindow.Instance.updatePlayCount(); break;
		// Arena raises the local play count by one, while SpiritWorld, SkyCity and PvP call
		// SubEctypePlayCount for their scene instead.
		case eBuyCountType.eBCT_Arena: account.m_btArenaPlayCount++; if (AthleticsWindow.Instance != null) AthleticsWindow.Instance.ShowDareCount(); break;
		case eBuyCountType.eBCT_SkyCity: account.SubEctypePlayCount((ushort)eSceneSegmen.eSkyCity); if (SkyCityWindow.Instance != null) SkyCityWindow.Instance.Refresh(); break;
		case eBuyCountType.eBCT_PvP: account.SubEctypePlayCount((ushort)eSceneSegmen.ePvp); if (AbattoirWindow.Instance != null) AbattoirWindow.Instance.Init(); break;
		// 掠夺关卡的剩余次数已算上买到的次数 (FightLevel.RefurbishCounts): 只需刷新
		case eBuyCountType.eBCT_RobCount: EventManage.Instance.NotfyUI("BuyTimes"); break;
		case eBuyCountType.eBCT_Elite: if (ChapterWindow.Instance != null) ChapterWindow.Instance.RefreshCount(); break;
		}
		if (MapEnergy.Instance != null && MapEnergy.Instance.gameObject.activeSelf)
		{
			MapEnergy.Instance.SetUI();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}

	/// <summary>
	/// 更换称号的回复 (NickNameWindow): 现在戴着的称号 ID (0 为卸下). 称号界面的按钮与列表, 主界面的称号随之刷新.
	/// </summary>
	public void OnChangeTitle(CMsg Msg)
	{
		// The worn title arrives as a single byte; 0 means no title is worn.
		Single<CAccountData>.Instance.m_usCurTitleID = Msg.PopU8();
		if (NickNameWindow.Instance != null && NickNameWindow.Instance.gameObject.activeSelf)
		{
			NickNameWindow.Instance.RefreshState();
			NickNameWindow.Instance.RefreshTitle();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.SetTitleName();
		}
	}

	/// <summary>
	/// VIP 礼包信息的回复 (HomeWindow, RewardActivity_VIP): 档数, 再是各档 (CVIPBonus). 主界面 VIP 按钮的红点与 VIP 活动页随之刷新.
	/// </summary>
	public void OnVipLevelEvent(CMsg Msg)
	{
		Dictionary<byte, CVIPBonus> vipBonusDic = Single<RewardActivityAll>.Instance.vipBonusDic;
		// The shared VIP dictionary is cleared first, so tiers missing from this reply are gone.
		// If a ucIndex repeats, the last tier read wins.
		vipBonusDic.Clear();
		ushort usCount = Msg.PopU16();
		for (int i = 0; i < usCount; i++)
		{
			CVIPBonus bonus = new CVIPBonus(Msg);
			vipBonusDic[bonus.ucIndex] = bonus;
		}
		// This check uses activeInHierarchy, so the page's parents must also be active for it to
		// refresh.
		if (RewardActivity_VIP.Instance != null && RewardActivity_VIP.Instance.gameObject.activeInHierarchy)
		{
			RewardActivity_VIP.Instance.InitRewardActivityVIP(vipBonusDic);
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.JudgeHaveVipGift();
		}
	}

	/// <summary>
	/// 查看其他玩家的回复 (RankingItem, FriendWindow, BoxMenuUI, Operation, RobRankItem, CityDataManage; ChatWindow 的 CHATMEMBERINFO): 玩家的英雄, 等级, 名字,
	/// 战斗力, 外观, 技能与装备 (SMsgArenaMemberInfo). 玩家模型界面显示名字, 等级与战斗力, 按其时装, 装备和神器加载外观.
	/// </summary>
	public void OnCheckRoleData(CMsg Msg)
	{
		// The arena member record is read in full. Only the hero, appearance, equipment, god and
		// name fields are copied into the rank record passed to the model window.
		CArenaMember member = new SMsgArenaMemberInfo(Msg).ArenaMember;
		SMsgRankBase data = new SMsgRankBase();
		data.usHeroID = member.usHeroID;
		data.usFashionWeaponID = member.usWeaponID;
		data.usFashionArmorID = member.usFashionID;
		data.usFashionWingID = member.usWingsID;
		data.EquipArray = member.m_EquipArray;
		data.PlayerName = member.PlayerName;
		data.usGodID = member.usGodID;
		// 掠夺关卡里点了对手头像 (FightLevelItem 已设 _index): 打开攻击确认框 EnemyBox
		if (TacticWindow.Instance != null && TacticWindow.Instance._fightLevel.activeInHierarchy)
		{
			TacticWindow.Instance._enemyBox._page = TacticWindow.Instance._fight.Page;
			TacticWindow.Instance._enemyBox._levelID = PlunderDataManage.Instance._levelID;
			// 关卡的奖励: 胜利的神力归关卡所为的神器 (关卡的图标, GodFightItem), 框里显示它
			TacticWindow.Instance._enemyBox._awardItemList.Add(Single<GameConfig>.Instance.GetItemInfo(Single<CAccountData>.Instance.m_ArtifactId));
			TacticWindow.Instance._enemyBox.gameObject.SetActive(true);
			return;
		}
		// Outside the plunder case, the UI state is switched to the player model view before the
		// window shows the record.
		Single<CUIManager>.Instance.UIState = eUIState.eUI_PlayerModel;
		if (PlayerModelWindow.Instance != null)
		{
			PlayerModelWindow.Instance.ShowModel(data, member);
		}
	}

	/// <summary>
	/// 称号更新 (GameMain.SetTitleTime 到时发出的 REFRESH_TITLE): 拥有的称号 (个数, 再是称号 ID 与到期时间), 再是戴着的称号 (0 为没有).
	/// 新得到的称号记入 btNewTitleList, 主界面头像亮起红点; 称号界面与主界面的称号随之刷新.
	/// </summary>
	public void OnTitleUpdate(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		Dictionary<byte, uint> nickMap = new Dictionary<byte, uint>();
		// The incoming title map is decoded into a new dictionary first, so it can be compared
		// with the stored one.
		Msg.Deserialize(ref nickMap);
		foreach (byte ucTitleID in nickMap.Keys)
		{
			// A title counts as new when the old map lacked it, and the list check prevents
			// duplicates. For example, old {1,3} and new {1,3,5} adds only 5.
			if (!account.m_NickMap.ContainsKey(ucTitleID) && !Single<CUIManager>.Instance.btNewTitleList.Contains(ucTitleID))
			{
				Single<CUIManager>.Instance.btNewTitleList.Add(ucTitleID);
			}
		}
		// The old map is replaced only after the comparison; replacing it earlier would mark no
		// title as new.
		account.m_NickMap = nickMap;
		account.m_usCurTitleID = Msg.PopU8();
		if (NickNameWindow.Instance != null && NickNameWindow.Instance.gameObject.activeSelf)
		{
			NickNameWindow.Instance.RefreshState();
			NickNameWindow.Instance.RefreshTitle();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.ShowNickTitle();
			HomeWindow.Instance.SetTitleName();
		}
	}

	/// <summary>
	/// 公会福利信息的回复 (HomeWindow.Awake 的 SMsmC2SWellfareInfo): 项数, 再是各项 (福利类型 eWellfareType, 自己是否该项第一名, 是否已领取).
	/// Welfare.txt 有的项记下这两个状态 (GuildFunc_Reward 按它们亮红点), 主界面的公会红点随之刷新.
	/// </summary>
	public void OnWellfareInfo(CMsg Msg)
	{
		ushort usCount = Msg.PopU16();
		// Three bytes are read for every entry, even when config has no such type, so later
		// entries stay aligned.
		for (int i = 0; i < usCount; i++)
		{
			eWellfareType type = (eWellfareType)Msg.PopU8();
			bool bFirst = Msg.PopU8() != 0;
			bool bGot = Msg.PopU8() != 0;
			Welfare welfare;
			// The welfare config objects are updated in place; types not in config are skipped.
			if (Single<GameConfig>.Instance.m_WelfareDic.TryGetValue(type, out welfare))
			{
				welfare.bFirst = bFirst;
				welfare.bGot = bGot;
			}
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.OnRefreshGuildContribute();
		}
	}
}
