/*
 * Handles shop replies. Opening a shop records the current shelf and buy flags on the account
 * regardless of what is on screen, and drives StoreWindow only when it shows that same shop. A
 * purchase subtracts the price through ChangeItem with a negative amount, adds the items, closes
 * the detail popup and refreshes the window, then PopUpAddItemMsg announces the gain. Every loop
 * pops all its fields even when no window is drawing, so the message is always read to its end.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 开店回复: 商店ID, 货架ID, 已购标记 (第 i 位是货架第 i 个位置), 刷新时刻 (u16 数量, 每项 u8 点钟),
	/// 货物 (u16 数量, 每项 u16 物品ID, u16 位置). 价格, 货币和 VIP 需求取自 ShopItem.xml 的这个位置.
	/// 账号记下每个商店的货架; 商店界面只显示它当前商店的货物.
	/// </summary>
	public void OnOpenShopMenu(CMsg Msg)
	{
		SMsgShopItemList msgShopItem = new SMsgShopItemList();
		msgShopItem.usShopID = Msg.PopU16();
		msgShopItem.usPackageID = Msg.PopU16();
		uint uiFlag = Msg.PopU32();
		List<byte> refreshList = new List<byte>();
		Msg.Deserialize(ref refreshList);
		CAccountData account = Single<CAccountData>.Instance;
		account.m_ShopInfoArray[msgShopItem.usShopID].usCurPackageID = msgShopItem.usPackageID;
		account.m_ShopBuyStateDic[msgShopItem.usShopID] = uiFlag;
		StoreWindow window = StoreWindow.Instance;
		// A window showing another shop is treated as absent. The account state above is updated
		// either way.
		if (window != null && (ushort)window.shopType != msgShopItem.usShopID)
		{
			window = null;
		}
		if (window != null)
		{
			window.clearChild();
		}
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			// Here usCount carries the shelf position, which selects the ShopItem entry and the
			// buy-flag bit. Example: flag 5 is binary 101, so positions 0 and 2 show as bought.
			SItemCountInfo info = default(SItemCountInfo);
			info.usItemId = Msg.PopU16();
			info.usCount = Msg.PopU16();
			CShopItem shopItem = Single<GameConfig>.Instance.GetShopItemData((byte)msgShopItem.usShopID, (byte)msgShopItem.usPackageID, (byte)info.usCount);
			// Goods whose ID is missing from that position's shopDic are skipped.
			if (window == null || shopItem == null || !shopItem.shopDic.ContainsKey(info.usItemId))
			{
				continue;
			}
			window.showShopItem(msgShopItem, info, GameGlobal.BitIsOn(uiFlag, (byte)info.usCount), shopItem.shopDic[info.usItemId].coinType, shopItem.btVipDemand);
		}
		if (window != null)
		{
			window.SetRefreshTime(refreshList);
		}
	}

	/// <summary>
	/// 购买回复: 商店ID, 新的已购标记, 货币类型, 花费, 物品ID, 数量.
	/// </summary>
	public void OnBuyShopItem(CMsg Msg)
	{
		ushort usShopID = Msg.PopU16();
		uint uiFlag = Msg.PopU32();
		CAccountData.eCoinType coinType = (CAccountData.eCoinType)Msg.PopU8();
		uint uiCost = Msg.PopU32();
		ushort usItemID = Msg.PopU16();
		ushort usNum = Msg.PopU16();
		CAccountData account = Single<CAccountData>.Instance;
		// The cost is negated so that it is subtracted from the given coin type. The message
		// carries the complete new buy flag, which replaces the stored one.
		account.ChangeItem(coinType, -(int)uiCost);
		account.m_ShopBuyStateDic[usShopID] = uiFlag;
		account.AddItem(usItemID, usNum, true, true);
		if (StoreCommonInfo.Instance != null)
		{
			StoreCommonInfo.Instance.gameObject.SetActive(false);
		}
		if (StoreWindow.Instance != null)
		{
			StoreWindow.Instance.updateShopItem(uiFlag);
			StoreWindow.Instance.RefreshPlayerInfo();
		}
		account.PopUpAddItemMsg();
	}

	/// <summary>
	/// VIP商店购买回复: 物品ID, 今日已购次数, 花费的钻石, 得到的数量.
	/// </summary>
	public void OnBuyVipShopItem(CMsg Msg)
	{
		ushort usItemID = Msg.PopU16();
		ushort usSold = Msg.PopU16();
		uint uiCost = Msg.PopU32();
		ushort usNum = Msg.PopU16();
		CAccountData account = Single<CAccountData>.Instance;
		// The sold count is stored as received rather than incremented, so it replaces any earlier
		// count.
		account.m_VipShopSoldMap[usItemID] = usSold;
		account.ChangeItem(CAccountData.eCoinType.eCT_Gem, -(int)uiCost);
		account.AddItem(usItemID, usNum, true, true);
		if (StoreVipInfo.Instance != null)
		{
			StoreVipInfo.Instance.gameObject.SetActive(false);
		}
		if (StoreWindow.Instance != null)
		{
			StoreWindow.Instance.UpdateVipItem(usItemID);
			StoreWindow.Instance.JudgeCanBuyVIP();
			StoreWindow.Instance.RefreshPlayerInfo();
		}
		account.PopUpAddItemMsg();
	}

	/// <summary>
	/// VIP等级礼包回复: 礼包序号, 奖励 (CBonus: 加到账号上), 新的领取标记.
	/// </summary>
	public void OnVipLevelBonus(CMsg Msg)
	{
		byte btIndex = Msg.PopU8();
		// CBonus reads the fields that sit between the index and the new flag, so it must be built
		// before the flag is popped.
		CBonus bonus = new CBonus(Msg, true);
		Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eRAT_VIP, Msg.PopU32());
		if (PayWindow.Instance != null)
		{
			PayWindow.Instance.HideVipGift(btIndex);
			PayWindow.Instance.RefreshPlayerInfo();
		}
		if (RewardActivity_VIP.Instance != null)
		{
			RewardActivity_VIP.Instance.updateItem(btIndex);
		}
	}

	/// <summary>
	/// 魂匣回复 (同小宝箱): 今日免费次数, 总次数, 距下次免费的秒数, 抽到的物品 (u16 数量, 每项物品ID, 数量).
	/// </summary>
	public void OnPetSoulBox(CMsg Msg)
	{
		SMsgGiftBox sMsgGiftBox = new SMsgGiftBox(Msg);
		Single<CAccountData>.Instance.HunxiaBox.ucCounts = sMsgGiftBox.ucCounts;
		Single<CAccountData>.Instance.HunxiaBox.ucTotal = sMsgGiftBox.ucTotal;
		// uiTime is seconds from now. Example: at realtimeSinceStartup 120 with 600 seconds,
		// fTimeup becomes 720.
		Single<CAccountData>.Instance.HunxiaBox.fTimeup = Time.realtimeSinceStartup + (float)sMsgGiftBox.uiTime;
		if (StorehouseView.Instance != null)
		{
			StorehouseView.Instance.RefreshPlayerInfo();
			StorehouseView.Instance.LoadVipView((float)sMsgGiftBox.uiTime);
			StorehouseView.Instance.InitAwarData(sMsgGiftBox);
		}
	}

	/// <summary>
	/// 公会探险商店回复: 货物 (u16 数量, 每项 u16 物品ID, u16 库存); 价格取自 Guildpricelist.txt. 商店界面在探险页时显示.
	/// </summary>
	public void OnOpenExploreShop(CMsg Msg)
	{
		StoreWindow window = StoreWindow.Instance;
		// The window is used only on the guild shop's explore tab. In this message usCount holds
		// the stock.
		if (window != null && (window.shopType != eShopType.eST_GuildShop || window.currentGuildShopType != StoreWindow.eGuildShopType.explore))
		{
			window = null;
		}
		if (window != null)
		{
			window.clearChild();
		}
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			SItemCountInfo info = default(SItemCountInfo);
			info.usItemId = Msg.PopU16();
			info.usCount = Msg.PopU16();
			if (window != null)
			{
				window.showShopItem(info, CAccountData.eCoinType.eCT_GuildActivity);
			}
		}
	}

	/// <summary>
	/// 公会探险商店购买回复: 物品ID, 买到的数量, 剩余库存, 花费的公会活跃.
	/// </summary>
	public void OnBuyExploreShop(CMsg Msg)
	{
		ushort usItemID = Msg.PopU16();
		ushort usNum = Msg.PopU16();
		ushort usStock = Msg.PopU16();
		uint uiCost = Msg.PopU32();
		CAccountData account = Single<CAccountData>.Instance;
		account.ChangeItem(CAccountData.eCoinType.eCT_GuildActivity, -(int)uiCost);
		account.AddItem(usItemID, usNum, true, true);
		if (StoreCommonInfo.Instance != null)
		{
			StoreCommonInfo.Instance.gameObject.SetActive(false);
		}
		if (StoreWindow.Instance != null)
		{
			// Rows are looked up by a name equal to the item ID, so item 1203 updates the child
			// named 1203. A missing row or item skips the update.
			Transform row = StoreWindow.Instance.grid.transform.Find(usItemID.ToString());
			CItem item = Single<GameConfig>.Instance.GetItemInfo(usItemID);
			if (row != null && item != null)
			{
				row.GetComponent<ShopItem>().SetItemInfo(item, CAccountData.eCoinType.eCT_GuildActivity, (uint)usStock);
			}
			StoreWindow.Instance.RefreshPlayerInfo();
		}
		account.PopUpAddItemMsg();
	}
}
