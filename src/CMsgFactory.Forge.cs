/*
 * Applies the server's replies to equipment actions, such as wearing, enhancing, gem inlay and
 * removal, devouring, breakthrough, refining and breaking down, to the account held by
 * Single<CAccountData>, then redraws whatever windows are open. Each handler stops at once when
 * the message extra is nonzero. Otherwise it pops fields in exactly the order the reply carries
 * them, so one pop added or skipped misreads everything after it. Account data changes first and
 * the UI second. UI singletons are checked for null because their windows may be closed, and when
 * the bag view is closed the devour and break handlers remove the equipment themselves.
 */
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 穿装备的回复: extra 为 0 时成功, 然后是部位 (eEquip), 穿上的装备key, 换下的装备key (0: 该部位原来是空的).
	/// 穿上的记为已穿 (ucState 1) 放进该部位, 换下的回到背包; 装备界面的身上格, 背包和详情随之刷新.
	/// </summary>
	public void OnEquipPutOn(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		byte btPart = Msg.PopU8();
		ulong ulNewKey = Msg.PopU64();
		ulong ulOldKey = Msg.PopU64();
		CAccountData account = Single<CAccountData>.Instance;
		CEquipData data;
		// The old piece is cleared before the new one is marked, so a reply that names the same
		// key twice leaves it worn.
		if (ulOldKey != 0 && account.m_EquipMap.TryGetValue(ulOldKey, out data))
		{
			data.ucState = 0;
		}
		if (!account.m_EquipMap.TryGetValue(ulNewKey, out data))
		{
			Debug.LogError("Not find key" + ulNewKey);
			return;
		}
		data.ucState = 1;
		// Both arrays are indexed by part and kept in step, so slot i holds the key and the data
		// of the same equipment.
		account.m_EquipKeyArray[btPart] = ulNewKey;
		account.m_EquipArray[btPart] = data;
		RefreshForge(ulNewKey);
		if (UI_Back.Instance != null)
		{
			UI_Back.Instance.GetComponentInChildren<EquipBack>().RefreshEquipPut(ulNewKey, ulOldKey);
		}
	}

	/// <summary>
	/// 装备强化 (单次, 自动) 与进阶的回复: extra 为 0 时成功, 然后是原来的装备key, 之后的key, 之后的装备 (SMsgEquipData),
	/// 花掉的金币, 花掉的材料 (个数, 然后是物品ID和数量). 穿着的装备随之换成新的数据; 装备界面的背包格,
	/// 详情和强化页随之刷新.
	/// </summary>
	public void OnEquipLevelUp(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		ulong ulOldKey = Msg.PopU64();
		ulong ulNewKey = Msg.PopU64();
		// SMsgEquipData reads its fields from Msg, so it must be built after the two keys and
		// before the gold.
		CEquipData data = new SMsgEquipData(Msg).data;
		uint uiGold = Msg.PopU32();
		CAccountData account = Single<CAccountData>.Instance;
		// The cost arrives unsigned and is negated, so 500 gold becomes a change of -500.
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)uiGold);
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			// The item ID is popped into a local first, so it is read before its count.
			ushort usItemID = Msg.PopU16();
			account.SubItem(usItemID, Msg.PopU16());
		}
		account.ReplaceEquip(ulOldKey, data, ulNewKey);
		// Every part holding the old key is repointed; if the piece is not worn, no slot changes.
		for (int i = 0; i < account.m_EquipKeyArray.Length; i++)
		{
			if (account.m_EquipKeyArray[i] == ulOldKey)
			{
				account.m_EquipKeyArray[i] = ulNewKey;
				account.m_EquipArray[i] = data;
			}
		}
		if (UI_Back.Instance != null)
		{
			UI_Back.Instance.GetComponentInChildren<EquipBack>().RefreshEquipLevelUp(BackFactory.equipFunc.GetPartType(data), ulNewKey, ulOldKey);
		}
		RefreshForgeFunc(ulNewKey);
	}

	/// <summary>
	/// 镶嵌 (bInlay) 或取下宝石的回复: extra 为 0 时成功, 然后是孔位, 装备key, 宝石ID. 穿着的装备在该孔镶上宝石并用掉背包里的一颗,
	/// 或取下宝石放回背包; 宝石页重建后转到下一个空孔, 装备界面随之刷新.
	/// </summary>
	public void OnEquipGem(CMsg Msg, bool bInlay)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		byte btSocket = Msg.PopU8();
		ulong ulKey = Msg.PopU64();
		ushort usGemID = Msg.PopU16();
		CAccountData account = Single<CAccountData>.Instance;
		// The index of the part wearing this key, or -1 when it is not worn, which ends the
		// handler.
		int iPart = System.Array.IndexOf(account.m_EquipKeyArray, ulKey);
		CEquipData data;
		if (iPart < 0 || !account.m_EquipMap.TryGetValue(ulKey, out data))
		{
			Debug.LogError("Not find key" + ulKey);
			return;
		}
		// Points the part at the map's object, because the gem calls below are given the part
		// index rather than the key.
		account.m_EquipArray[iPart] = data;
		if (bInlay)
		{
			account.AddEquipGem(iPart, btSocket, usGemID);
			account.SubItem(usGemID, 1);
		}
		else
		{
			account.RemoveEquipGem(iPart, btSocket, usGemID);
		}
		RefreshForge(ulKey);
		// The forge window and its gem page may be closed, so each one is checked.
		if (UI_Back.Instance != null && UI_Back.Instance.ef != null && UI_Back.Instance.ef.bg != null)
		{
			UI_Back.Instance.ef.bg.Key = ulKey;
			UI_Back.Instance.ef.bg.Refresh();
		}
	}

	/// <summary>
	/// 吞噬的回复: extra 为 0 时成功, 然后是装备key, 它的新突破经验, 花掉的金币, 吞掉的装备 (个数, 然后是各装备key).
	/// 吞掉的装备从背包去掉; 装备界面和突破页随之刷新.
	/// </summary>
	public void OnEquipDevour(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		CAccountData account = Single<CAccountData>.Instance;
		ulong ulKey = Msg.PopU64();
		uint uiExp = Msg.PopU32();
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)Msg.PopU32());
		System.Collections.Generic.List<ulong> list = new System.Collections.Generic.List<ulong>();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			list.Add(Msg.PopU64());
		}
		CEquipData data;
		// An unknown key drops the new exp, yet the code below still removes the eaten pieces.
		if (account.m_EquipMap.TryGetValue(ulKey, out data))
		{
			data.exp = uiExp;
		}
		if (UI_Back.Instance != null)
		{
			// With the bag open, RefreshEquipDevour gets the eaten keys; otherwise they are taken
			// from the account here.
			UI_Back.Instance.GetComponentInChildren<EquipBack>().RefreshEquipDevour(ulKey, list);
		}
		else
		{
			list.ForEach(account.SubEquip);
		}
		RefreshForgeFunc(ulKey);
	}

	/// <summary>
	/// 突破的回复: extra 为 0 时成功, 然后是装备key, 突破后的装备 (SMsgEquipData), 花掉的金币. 穿着的装备随之换成新的数据;
	/// 装备界面和突破页随之刷新.
	/// </summary>
	public void OnEquipThrough(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		CAccountData account = Single<CAccountData>.Instance;
		ulong ulKey = Msg.PopU64();
		CEquipData data = new SMsgEquipData(Msg).data;
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)Msg.PopU32());
		// The same key is passed as old and new, because the piece keeps its key through a
		// breakthrough.
		account.ReplaceEquip(ulKey, data, ulKey);
		// Only a worn piece has a part to update.
		int iPart = System.Array.IndexOf(account.m_EquipKeyArray, ulKey);
		if (iPart >= 0)
		{
			account.m_EquipArray[iPart] = data;
		}
		if (UI_Back.Instance != null)
		{
			UI_Back.Instance.GetComponentInChildren<EquipBack>().RefreshEquipThrough(ulKey);
		}
		RefreshForgeFunc(ulKey);
	}

	/// <summary>
	/// 装备界面, 和开着的功能窗口的当前页.
	/// </summary>
	private void RefreshForgeFunc(ulong ulKey)
	{
		RefreshForge(ulKey);
		if (UI_Back.Instance != null && UI_Back.Instance.ef != null)
		{
			// Key is set before DoEvent so the open page shows this piece.
			UI_Back.Instance.ef.Key = ulKey;
			UI_Back.Instance.ef.DoEvent();
		}
	}

	/// <summary>
	/// 洗练的回复: extra 为 0 时成功, 然后是装备key, 花掉的金币, 花掉的材料 (个数, 然后是物品ID和数量), 洗出的随机属性
	/// (个数, 然后是属性和数值). 洗练界面换成结果界面, 比较原来的和洗出的属性, 等保存或放弃.
	/// </summary>
	public void OnEquipRefine(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		CAccountData account = Single<CAccountData>.Instance;
		ulong ulKey = Msg.PopU64();
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)Msg.PopU32());
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			ushort usItemID = Msg.PopU16();
			account.SubItem(usItemID, Msg.PopU16());
		}
		// Read last, after the materials, because the rolled attributes end the message.
		System.Collections.Generic.Dictionary<eAttribute, float> dic = ReadRandomAttribute(Msg);
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		CEquipData data;
		// The rolled attributes are not stored on the equipment here; they live only in the result
		// view until a save reply arrives.
		if (!account.m_EquipMap.TryGetValue(ulKey, out data) || UI_Back.Instance == null || UI_Back.Instance.ef == null)
		{
			return;
		}
		UI_Back.Instance.ef.er.gameObject.SetActive(false);
		// Passing true includes inactive children, which is needed because the result view stays
		// hidden until now; the first one found is used.
		Equip_RefineResult result = UI_Back.Instance.ef.CacheTransform.GetComponentsInChildren<Equip_RefineResult>(true)[0];
		result.gameObject.SetActive(true);
		result.SetUI(data, dic, ulKey);
	}

	/// <summary>
	/// 保存洗练的回复: extra 为 0 时成功, 然后是装备key, 它保存后的随机属性 (个数, 然后是属性和数值).
	/// 结果界面关闭, 洗练界面和装备界面随之刷新.
	/// </summary>
	public void OnEquipRefineConfirm(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		ulong ulKey = Msg.PopU64();
		CEquipData data;
		if (!Single<CAccountData>.Instance.m_EquipMap.TryGetValue(ulKey, out data))
		{
			return;
		}
		// Replaces the whole attribute dictionary with the server's list.
		data.RandomAttribute = ReadRandomAttribute(Msg);
		RefreshForge(ulKey);
		if (Equip_RefineResult.Instance != null)
		{
			Equip_RefineResult.Instance.gameObject.SetActive(false);
		}
		if (Equip_Refine.Instance != null)
		{
			Equip_Refine.Instance.gameObject.SetActive(true);
			Equip_Refine.Instance.SetUI(data, ulKey);
		}
	}

	/// <summary>
	/// 随机属性: 个数, 然后是属性 (eAttribute) 和数值.
	/// </summary>
	private System.Collections.Generic.Dictionary<eAttribute, float> ReadRandomAttribute(CMsg Msg)
	{
		System.Collections.Generic.Dictionary<eAttribute, float> dic = new System.Collections.Generic.Dictionary<eAttribute, float>();
		// A count of 0 gives an empty dictionary, not null.
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			eAttribute att = (eAttribute)Msg.PopU8();
			// A repeated attribute overwrites the earlier value, so attribute 3 with 1.5 and then
			// 3 with 2 leaves {3: 2}.
			dic[att] = Msg.PopFloat();
		}
		return dic;
	}

	/// <summary>
	/// 分解装备的回复: extra 为 0 时成功, 然后是分解掉的装备key, 得到的金币和物品. 装备从背包和装备界面去掉.
	/// </summary>
	public void OnEquipBreak(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		ulong ulKey = Msg.PopU64();
		// The gains follow the key in the message, so they are read next.
		OnBreakGains(Msg);
		if (UI_Back.Instance != null)
		{
			UI_Back.Instance.GetComponentInChildren<EquipBack>().RefreshEquipResolve(ulKey);
		}
		else
		{
			Single<CAccountData>.Instance.SubEquip(ulKey);
		}
	}

	/// <summary>
	/// 一键分解的回复: extra 为 0 时成功, 然后是分解掉的装备 (个数, 然后是各装备key), 得到的金币和物品.
	/// 装备背包重建, 一键分解窗口关闭.
	/// </summary>
	public void OnEquipOneKeyBreak(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			// Each key is removed as it is popped, before the gains, because the keys come first
			// in the message.
			Single<CAccountData>.Instance.SubEquip(Msg.PopU64());
		}
		OnBreakGains(Msg);
		if (UI_Back.Instance != null)
		{
			UI_Back.Instance.GetComponentInChildren<EquipBack>().RefreshEquipOneKeyResolve();
		}
	}

	/// <summary>
	/// 分解得到的金币, 物品 (个数, 然后是物品ID和数量).
	/// </summary>
	private void OnBreakGains(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// Here the gold is added, the opposite sign to the costs in the other handlers.
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, (int)Msg.PopU32());
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			ushort usItemID = Msg.PopU16();
			account.AddItem(usItemID, Msg.PopU16());
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}

	/// <summary>
	/// 装备变了以后: 主界面的角色信息, 装备界面身上的格子和所选装备的详情.
	/// </summary>
	private void RefreshForge(ulong ulKey)
	{
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (UI_Back.Instance != null)
		{
			UI_Back.Instance.ShowEquips(true);
			UI_Back.Instance.SelectEquipCell(ulKey);
		}
	}
}
