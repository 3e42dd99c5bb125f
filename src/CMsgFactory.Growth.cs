/*
 * Applies the server's replies to character growth actions to the shared CAccountData singleton.
 * These actions cover skills, the magic array, artifacts, meridians, wings, runes, fashion and
 * contract cards. Each handler pops its fields from the CMsg strictly in wire order, because every
 * Pop advances the message. It then changes the account's lists, dictionaries and item or coin
 * counts. Last, it asks the matching window to redraw, but only when that window's instance exists
 * and its GameObject is active. Costs arrive as amounts spent and are subtracted locally as
 * deltas; they are not replaced by totals.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class CMsgFactory
{
	/// <summary>
	/// 技能升级(单次与一键)的回复: 旧技能ID, 技能位, 新技能ID, 花掉的金币和钻石.
	/// 角色的技能表里旧技能换成新技能, 扣掉花费, 技能界面开着时刷新那一格.
	/// </summary>
	public void OnSkillLevelUp(CMsg Msg)
	{
		// The fields must be popped in exactly this order, because each Pop advances the message.
		// Reading the new ID before the slot byte, for example, would misalign every later field.
		ushort usOldSkillID = Msg.PopU16();
		byte btIndex = Msg.PopU8();
		ushort usNewSkillID = Msg.PopU16();
		uint uiGold = Msg.PopU32();
		uint uiGem = Msg.PopU32();
		CAccountData account = Single<CAccountData>.Instance;
		// IndexOf finds the first matching entry. When the old skill is absent (-1), the skill
		// list is left unchanged, but the gold and gem costs below are still deducted.
		int iPos = account.m_SkillArray.IndexOf(usOldSkillID);
		if (iPos >= 0)
		{
			account.m_SkillArray[iPos] = usNewSkillID;
		}
		// The spent amounts arrive unsigned and are negated into a delta. For example, a uiGold of
		// 500 becomes ChangeItem(gold, -500).
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)uiGold);
		account.ChangeItem(CAccountData.eCoinType.eCT_Gem, -(int)uiGem);
		// The window is only refreshed when it exists and is active, so no redraw is attempted on
		// a hidden window.
		if (SkillWindow.Instance != null && SkillWindow.Instance.gameObject.activeSelf)
		{
			SkillWindow.Instance.Fresh(btIndex, usNewSkillID, uiGold, uiGem);
		}
	}

	/// <summary>
	/// 魔阵激活的回复: 魔阵阶级, 经验, 已有的魔纹(ID 和等级). 魔阵界面开着时换成激活后的页面.
	/// </summary>
	public void OnActiveMagic(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_MagicArrayLevel = Msg.PopU8();
		account.m_MagicArrayExp = Msg.PopU32();
		// The old mark dictionary is cleared before Deserialize fills it, so marks missing from
		// this reply do not survive from the previous state.
		account.m_MagicArraySkillDic.Clear();
		Msg.Deserialize(ref account.m_MagicArraySkillDic);
		if (MagicArrayWindow.Instance != null && MagicArrayWindow.Instance.gameObject.activeSelf)
		{
			MagicArrayWindow.Instance.RefreshActivate();
		}
	}

	/// <summary>
	/// 魔阵强化的回复: 新的阶级和经验, 花掉的材料和数量. 阶级变了时界面播放升阶.
	/// </summary>
	public void OnMagicUpgrade(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		byte btLevel = Msg.PopU8();
		// The level-up flag is computed before the stored level is overwritten. With a stored
		// level of 3, a reply of 4 gives true; a reply of 3 (only exp gained) gives false.
		bool bLevelUp = btLevel != account.m_MagicArrayLevel;
		account.m_MagicArrayLevel = btLevel;
		account.m_MagicArrayExp = Msg.PopU32();
		ushort usItemID = Msg.PopU16();
		// The material count is popped inline as SubItem's second argument, after the item ID,
		// which matches the wire order.
		account.SubItem(usItemID, Msg.PopU16());
		if (MagicArrayWindow.Instance != null && MagicArrayWindow.Instance.gameObject.activeSelf)
		{
			MagicArrayWindow.Instance.RefreshArrayUI(bLevelUp);
		}
	}

	/// <summary>
	/// 魔纹升级的回复: 魔纹ID, 新等级, 花掉的材料和数量.
	/// </summary>
	public void OnMarkLevelUp(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		byte btID = Msg.PopU8();
		// The indexer adds the mark if its ID is new, or replaces its level if the ID is already
		// present.
		account.m_MagicArraySkillDic[btID] = Msg.PopU8();
		ushort usItemID = Msg.PopU16();
		account.SubItem(usItemID, Msg.PopU16());
		if (MagicArrayWindow.Instance != null && MagicArrayWindow.Instance.gameObject.activeSelf)
		{
			MagicArrayWindow.Instance.RefreshSkillUI();
		}
	}

	/// <summary>
	/// 神器激活的回复: 神器ID, 神器数据, 带来的技能, 花掉的材料和数量. 神器界面开着时播放激活.
	/// </summary>
	public void OnActiveArtifact(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usID = Msg.PopU16();
		CArtifactData data = new CArtifactData();
		// CArtifactData.Deserialize consumes the artifact's own fields from the message. The skill
		// ID and material fields read after it therefore follow directly after those fields.
		data.Deserialize(Msg);
		account.UpdateArtifact(usID, data);
		// The granted skill is appended to the skill list without a duplicate check.
		account.m_SkillArray.Add(Msg.PopU16());
		ushort usItemID = Msg.PopU16();
		account.SubItem(usItemID, Msg.PopU16());
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			ArtifactWindow.Instance.RefreshActivate();
		}
	}

	/// <summary>
	/// 神器使用(幻化)的回复: 使用中的神器ID; 神值计时按它重新开始.
	/// </summary>
	public void OnChangeArtifact(CMsg Msg)
	{
		Single<CAccountData>.Instance.m_ArtifactId = Msg.PopU16();
		Single<ArtifactUtility>.Instance.SetCDTime();
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			ArtifactWindow.Instance.RefreshUseArtifact();
		}
	}

	/// <summary>
	/// 神器升级的回复: 神器ID, 新等级, 剩下的神值.
	/// </summary>
	public void OnUpgradeArtifact(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// The artifact ID is popped inside the lookup. The level is popped even when no record is
		// found, so the energy field after it stays aligned.
		CArtifactData data = account.GetArtifactData(Msg.PopU16());
		byte ucLevel = Msg.PopU8();
		if (data != null)
		{
			data.ucLevel = ucLevel;
		}
		// SetArtifactEnergy receives the remaining energy as a total, unlike the spent amounts
		// handled elsewhere in these replies.
		account.SetArtifactEnergy(Msg.PopU32());
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			ArtifactWindow.Instance.RefreshArtifactLevel();
		}
	}

	/// <summary>
	/// 神器技能升级的回复: 旧技能ID, 新技能ID, 花掉的金币和神值.
	/// </summary>
	public void OnArtifactSkillUpgrade(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// The old skill ID is popped inside IndexOf, before the new ID, which is the wire order. A
		// missing old skill leaves the list unchanged, but both costs are still applied.
		int iPos = account.m_SkillArray.IndexOf(Msg.PopU16());
		ushort usNewSkillID = Msg.PopU16();
		if (iPos >= 0)
		{
			account.m_SkillArray[iPos] = usNewSkillID;
		}
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)Msg.PopU32());
		// Gold is negated into a delta for ChangeItem, while the spent artifact energy goes to
		// SubArtifactEnergy as a plain amount.
		account.SubArtifactEnergy(Msg.PopU32());
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			ArtifactWindow.Instance.RefreshSkillLevel();
		}
	}

	/// <summary>
	/// 经脉激活的回复: 血脉类型, 当前点位, 点位等级, 花掉的材料和数量. 经脉界面开着时重画这条血脉.
	/// </summary>
	public void OnActiveBlood(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		CBloodData data = new CBloodData();
		// Deserialize returns the message, so the three chained reads take the type, point index
		// and level in that order.
		Msg.Deserialize(ref data.ucType).Deserialize(ref data.ucIndex).Deserialize(ref data.ucLevel);
		// A fresh CBloodData replaces any earlier entry for the same blood type, rather than
		// updating it in place.
		account.m_BloodDic[data.ucType] = data;
		ushort usItemID = Msg.PopU16();
		account.SubItem(usItemID, Msg.PopU16());
		if (UI_TendonAndVessel.Instance != null && UI_TendonAndVessel.Instance.gameObject.activeSelf)
		{
			UI_TendonAndVessel.Instance.Refresh();
		}
	}

	/// <summary>
	/// 羽翼兑换(激活)的回复: 羽翼模型, 羽翼ID, 花掉的材料和数量. 羽翼界面开着时播放获得.
	/// </summary>
	public void OnActiveWing(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usModelID = Msg.PopU16();
		// Wings are keyed by model, so only one wing ID is kept per model; a later activation of
		// the same model replaces it.
		account.m_WingDic[usModelID] = Msg.PopU16();
		ushort usItemID = Msg.PopU16();
		account.SubItem(usItemID, Msg.PopU16());
		if (WingWindow.Instance != null && WingWindow.Instance.gameObject.activeSelf)
		{
			WingWindow.Instance.RefreshActive();
		}
	}

	/// <summary>
	/// 羽翼穿戴的回复: 穿上的羽翼ID(0: 卸下).
	/// </summary>
	public void OnChangeWing(CMsg Msg)
	{
		Single<CAccountData>.Instance.m_usWingID = Msg.PopU16();
		if (WingWindow.Instance != null && WingWindow.Instance.gameObject.activeSelf)
		{
			WingWindow.Instance.RefreshEquip();
		}
	}

	/// <summary>
	/// 羽翼精炼的回复: 羽翼模型, 精炼后的羽翼ID, 精炼前的羽翼ID, 花掉的材料和数量.
	/// </summary>
	public void OnWingLevelUp(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usModelID = Msg.PopU16();
		ushort usCurID = Msg.PopU16();
		// All three IDs are read before anything changes, so the original ID is still available
		// for the worn-wing check below.
		ushort usOriginalID = Msg.PopU16();
		account.m_WingDic[usModelID] = usCurID;
		// If the worn wing is the one that was refined, the worn ID follows it to the refined ID;
		// a different worn wing is left alone. For example, worn 101, original 101 and current 102
		// gives a worn ID of 102.
		if (account.m_usWingID == usOriginalID)
		{
			account.m_usWingID = usCurID;
		}
		ushort usItemID = Msg.PopU16();
		account.SubItem(usItemID, Msg.PopU16());
		if (WingWindow.Instance != null && WingWindow.Instance.gameObject.activeSelf)
		{
			WingWindow.Instance.RefreshRefine(usCurID, usOriginalID);
		}
	}

	/// <summary>
	/// 羽翼购买的回复: 羽翼模型, 羽翼ID, 货币类型, 花掉的数量.
	/// </summary>
	public void OnBuyWing(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usModelID = Msg.PopU16();
		account.m_WingDic[usModelID] = Msg.PopU16();
		// The currency byte is cast straight to eCoinType, so the cost is charged to whichever
		// currency the reply names.
		CAccountData.eCoinType coinType = (CAccountData.eCoinType)Msg.PopU8();
		account.ChangeItem(coinType, -(int)Msg.PopU32());
		// HomeWindow is refreshed whenever it exists, without the active check used for
		// WingWindow, because the coin display changed.
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (WingWindow.Instance != null && WingWindow.Instance.gameObject.activeSelf)
		{
			WingWindow.Instance.RefreshActive();
		}
	}

	/// <summary>
	/// 神器锻造的回复: 神器ID, 锻造后的神器数据(锻造等级, 好感度...), 花掉的材料(数量, 然后ID和数量).
	/// 锻造等级升了时播放强化成功, 神器界面开着时重画锻造面板.
	/// </summary>
	public void OnForgeArtifact(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usID = Msg.PopU16();
		CArtifactData data = new CArtifactData();
		data.Deserialize(Msg);
		// The previous record is read before UpdateArtifact replaces it. A missing record counts
		// as a forge level change. For example, old forge level 2 and new level 3 gives true,
		// while 3 and 3 gives false.
		CArtifactData oldData = account.GetArtifactData(usID);
		bool bForgeUp = oldData == null || oldData.ucForgeLevel != data.ucForgeLevel;
		account.UpdateArtifact(usID, data);
		// PopDic reads the material map (a count, then ID and amount pairs), and each entry is
		// subtracted from the bag.
		foreach (KeyValuePair<ushort, ushort> kvp in Msg.PopDic<ushort, ushort>())
		{
			account.SubItem(kvp.Key, kvp.Value);
		}
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			if (bForgeUp)
			{
				// ShowEffect(true) is used for forge success here, while promotion below calls
				// ShowEffect(false).
				ArtifactWindow.Instance.ShowEffect(true);
			}
			ArtifactWindow.Instance.RefreshForge();
		}
	}

	/// <summary>
	/// 神器进阶的回复: 旧神器ID, 新神器ID, 新神器的数据, 花掉的材料(数量, 然后ID和数量).
	/// 旧神器换成新神器(使用中的也换), 神器界面开着时播放进阶成功并换掉列表里的那一格.
	/// </summary>
	public void OnPromoteArtifact(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usOldID = Msg.PopU16();
		ushort usNewID = Msg.PopU16();
		CArtifactData data = new CArtifactData();
		data.Deserialize(Msg);
		// The old ID is removed before the new one is stored. If both IDs are equal, the record is
		// simply replaced.
		account.m_ArtifactDataDic.Remove(usOldID);
		account.UpdateArtifact(usNewID, data);
		// An artifact that is in use stays in use under its new ID; any other active artifact is
		// untouched.
		if (account.m_ArtifactId == usOldID)
		{
			account.m_ArtifactId = usNewID;
		}
		foreach (KeyValuePair<ushort, ushort> kvp in Msg.PopDic<ushort, ushort>())
		{
			account.SubItem(kvp.Key, kvp.Value);
		}
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			ArtifactWindow.Instance.ShowEffect(false);
			ArtifactWindow.Instance.RefreshAdva(usOldID, usNewID);
		}
	}

	/// <summary>
	/// 神器重生的回复: 旧神器ID, 重生后的神器ID, 它的数据, 花掉的钻石, 返还的材料(数量, 然后ID和数量).
	/// 神器界面开着时关掉重生面板并换掉列表里的那一格.
	/// </summary>
	public void OnResetArtifact(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usOldID = Msg.PopU16();
		ushort usNewID = Msg.PopU16();
		CArtifactData data = new CArtifactData();
		data.Deserialize(Msg);
		account.m_ArtifactDataDic.Remove(usOldID);
		account.UpdateArtifact(usNewID, data);
		if (account.m_ArtifactId == usOldID)
		{
			account.m_ArtifactId = usNewID;
		}
		// Rebirth charges gems and returns materials, so the map entries are added here rather
		// than subtracted as in forging and promotion.
		account.ChangeItem(CAccountData.eCoinType.eCT_Gem, -(int)Msg.PopU32());
		foreach (KeyValuePair<ushort, ushort> kvp in Msg.PopDic<ushort, ushort>())
		{
			account.AddItem(kvp.Key, kvp.Value);
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (ArtifactWindow.Instance != null && ArtifactWindow.Instance.gameObject.activeSelf)
		{
			ArtifactWindow.Instance.CloseReset();
			ArtifactWindow.Instance.RefreshAdva(usOldID, usNewID);
		}
	}

	/// <summary>
	/// 符文镶嵌(元素之心)的回复: 穿上(1)或卸下(0), 凹槽位置, 符文ID. 穿上的符文离开背包, 卸下的回到背包;
	/// 符文槽界面开着时刷新那个凹槽和右侧的元素属性.
	/// </summary>
	public void OnElementResult(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// Any nonzero byte counts as putting a rune on.
		bool bPutOn = Msg.PopU8() != 0;
		byte ucPosition = Msg.PopU8();
		ushort usItemID = Msg.PopU16();
		if (bPutOn)
		{
			// Exactly one rune moves per reply: putting one on removes it from the bag, and taking
			// one off returns it.
			account.SubItem(usItemID, 1);
		}
		else
		{
			account.AddItem(usItemID, 1);
		}
		if (RuneGrooveWindow.Instance != null && RuneGrooveWindow.Instance.gameObject.activeSelf)
		{
			RuneGrooveWindow.Instance.SetRuneItem(ucPosition, usItemID, bPutOn);
		}
	}

	/// <summary>
	/// 时装购买的回复: 套装ID, 品级, 货币类型, 花掉的数量. 角色得到这套时装, 时装界面开着时播放激活.
	/// </summary>
	public void OnBuyFashionSuit(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usSuitID = Msg.PopU16();
		// The suit ID is read first, and the grade byte is popped inline as AddFashion's second
		// argument.
		account.AddFashion(usSuitID, Msg.PopU8());
		CAccountData.eCoinType coinType = (CAccountData.eCoinType)Msg.PopU8();
		account.ChangeItem(coinType, -(int)Msg.PopU32());
		if (FashionWindow.Instance != null && FashionWindow.Instance.gameObject.activeSelf)
		{
			FashionWindow.Instance.Activity();
		}
	}

	/// <summary>
	/// 时装兑换(激活)的回复: 套装ID, 品级, 花掉的材料和数量. 时装界面开着时播放激活.
	/// </summary>
	public void OnAddFashionSuitSkin(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usSuitID = Msg.PopU16();
		account.AddFashion(usSuitID, Msg.PopU8());
		ushort usItemID = Msg.PopU16();
		account.SubItem(usItemID, Msg.PopU16());
		if (FashionWindow.Instance != null && FashionWindow.Instance.gameObject.activeSelf)
		{
			FashionWindow.Instance.Activity();
		}
	}

	/// <summary>
	/// 时装穿戴的回复: 穿上的武器时装ID和衣服时装ID(卸下时是英雄本来的那套); 套装和品级按武器时装取.
	/// </summary>
	public void OnChangeFashionSuit(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_usFashionWeaponID = Msg.PopU16();
		account.m_usFashionClothesID = Msg.PopU16();
		// The suit and grade are looked up from the weapon fashion's config. If there is no config
		// entry, the previous suit and skin IDs stay as they were.
		CFashion fashion = Single<GameConfig>.Instance.GetFashionInfo(account.m_usFashionWeaponID);
		if (fashion != null)
		{
			account.m_usFashionSuitID = fashion.usSuitId;
			account.m_btSkinID = fashion.btColorType;
		}
		if (FashionWindow.Instance != null && FashionWindow.Instance.gameObject.activeSelf)
		{
			FashionWindow.Instance.Change();
		}
	}

	/// <summary>
	/// 契约卡装备(更换)的回复: 卸下的卡(0: 没有), 装上的卡(0: 只卸下). 卡的状态换成已装备或闲置(锁定保留),
	/// 装上的卡成为当前的卡; 契约界面开着时刷新左侧面板.
	/// </summary>
	public void OnChangeContractCard(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		CContractData offData = null;
		CContractData onData = null;
		// The unequipped card's index is popped inside TryGetValue, so it is consumed even when it
		// is 0 or missing from the map.
		if (account.m_ContractMap.TryGetValue(Msg.PopU64(), out offData))
		{
			// A locked card returns to CST_Lock and any other card to eContract_HangUp, so
			// unequipping keeps the lock.
			offData.ucState = ChangeCardDataManage.Instance.isLock(offData) ? (byte)eContractState.CST_Lock : (byte)eContractState.eContract_HangUp;
		}
		ulong ulOnIndex = Msg.PopU64();
		// The current card only changes when the equipped index exists in the map. An index of 0
		// or an unknown card leaves m_ulCurContractID unchanged.
		if (account.m_ContractMap.TryGetValue(ulOnIndex, out onData))
		{
			// 6: 已装备且锁定
			onData.ucState = ChangeCardDataManage.Instance.isLock(onData) ? (byte)6 : (byte)eContractState.CST_Equip;
			account.m_ulCurContractID = ulOnIndex;
		}
		if (ChangeCardWindow.Instance != null && ChangeCardWindow.Instance.gameObject.activeSelf)
		{
			EventManage.Instance.NotfyUI("LeftPanel");
		}
	}

	/// <summary>
	/// 契约卡锁定的回复: 卡, 它的新状态(eContractState; 6 是已装备且锁定). 契约界面开着时刷新左侧面板.
	/// </summary>
	public void OnLockContractCard(CMsg Msg)
	{
		// The state byte is popped whether or not the card is found, so the message is always
		// consumed the same way.
		CContractData data = ChangeCardDataManage.Instance.GetItemData(Msg.PopU64());
		byte ucState = Msg.PopU8();
		if (data != null)
		{
			data.ucState = ucState;
		}
		if (ChangeCardWindow.Instance != null && ChangeCardWindow.Instance.gameObject.activeSelf)
		{
			EventManage.Instance.NotfyUI("LeftPanel");
		}
	}

	/// <summary>
	/// 契约卡展示的回复: 展示的卡ID(0: 不展示). 契约界面开着时刷新左侧面板的展示按钮.
	/// </summary>
	public void OnShowContractCard(CMsg Msg)
	{
		Single<CAccountData>.Instance.m_usContractCardID = Msg.PopU16();
		if (ChangeCardWindow.Instance != null && ChangeCardWindow.Instance.gameObject.activeSelf)
		{
			EventManage.Instance.NotfyUI("LeftPanel");
		}
	}

	/// <summary>
	/// 契约卡出售的回复: 卖掉的卡(数量, 然后每张的编号), 得到的金币. 卡从角色和选择列表里去掉, 契约界面重画卡牌列表.
	/// </summary>
	public void OnSellContractCard(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// The sold list is read before the gold, matching wire order. The gold is income, so it is
		// added as a positive delta.
		List<ulong> soldList = Msg.PopList<ulong>();
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, (int)Msg.PopU32());
		// The sell selection dictionary is emptied once the sale is confirmed.
		ChangeCardDataManage.Instance._sellItemDic.Clear();
		// Window state is sampled once, so removals from the map and from the choice panel cover
		// the same set of cards.
		bool bOpen = ChangeCardWindow.Instance != null && ChangeCardWindow.Instance.gameObject.activeSelf;
		foreach (ulong ulIndex in soldList)
		{
			account.m_ContractMap.Remove(ulIndex);
			if (bOpen)
			{
				ChangeCardWindow.Instance._choiceCardPanel.CreanItem(ulIndex);
			}
		}
		if (bOpen)
		{
			EventManage.Instance.NotfyUI("ContractPanel");
		}
	}

	/// <summary>
	/// 契约卡强化的回复: 主卡, 强化后的等级和经验, 吃掉的卡(数量, 然后每张的编号), 花掉的金币.
	/// 吃掉的卡从角色里去掉, 清空材料, 契约界面开着时重画强化面板.
	/// </summary>
	public void OnUpgradeContractCard(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		CContractData data = ChangeCardDataManage.Instance.GetItemData(Msg.PopU64());
		// Level and exp are popped even if the main card is not found, so the eaten-card list and
		// the gold after them still line up.
		byte ucLevel = Msg.PopU8();
		uint uiExp = Msg.PopU32();
		if (data != null)
		{
			data.ucLevel = ucLevel;
			data.uiExp = uiExp;
		}
		foreach (ulong ulIndex in Msg.PopList<ulong>())
		{
			account.m_ContractMap.Remove(ulIndex);
		}
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)Msg.PopU32());
		// The chosen material cards are cleared because the cards they referred to were just
		// removed from the map.
		ChangeCardDataManage.Instance._needItemDic.Clear();
		if (ChangeCardWindow.Instance != null && ChangeCardWindow.Instance.gameObject.activeSelf)
		{
			EventManage.Instance.NotfyUI("StrongPanel");
		}
	}
}
