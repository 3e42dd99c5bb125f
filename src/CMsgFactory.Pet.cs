/*
 * Handles pet replies from the server. Each handler pops its fields in the exact order the server
 * wrote them, then updates pets, items, gold or the deployed list on the CAccountData singleton,
 * and finally refreshes whichever windows are open. CPetData is built straight from the message,
 * so it consumes its own bytes between the surrounding pops. Any change to the read order shifts
 * every later field.
 */
using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 激活宠物返回: 宠物ID, 宠物数据, 消耗的魂石ID和数量; 加入宠物并打开召唤结果
	/// </summary>
	public void OnAddPet(CMsg Msg)
	{
		ushort usPetID = Msg.PopU16();
		CPetData petData = new CPetData(Msg);
		ushort usItemID = Msg.PopU16();
		ushort usItemCount = Msg.PopU16();
		// Soul stones are subtracted before the pet is added, and then the UI switches to the
		// summon state. InitUI runs only if the summon window instance exists at that point.
		Single<CAccountData>.Instance.SubItem(usItemID, usItemCount);
		Single<CAccountData>.Instance.AddPet(usPetID, petData);
		Single<CUIManager>.Instance.UIState = eUIState.eUI_PetSummon;
		if (PetSummonWindow.Instance != null)
		{
			PetSummonWindow.Instance.InitUI(usPetID);
		}
	}

	/// <summary>
	/// 宠物升星返回: 原宠物ID, 升星后的宠物ID和数据, 消耗的魂石ID和数量
	/// </summary>
	public void OnPetStarUp(CMsg Msg)
	{
		ushort usOldPetID = Msg.PopU16();
		ushort usNewPetID = Msg.PopU16();
		CPetData petData = new CPetData(Msg);
		ushort usItemID = Msg.PopU16();
		ushort usItemCount = Msg.PopU16();
		Single<CAccountData>.Instance.SubItem(usItemID, usItemCount);
		// The old ID is removed before the new one is written, so if both IDs are equal the entry
		// simply ends up holding the new data.
		Single<CAccountData>.Instance.m_PetDataDic.Remove(usOldPetID);
		Single<CAccountData>.Instance.m_PetDataDic[usNewPetID] = petData;
		if (PetWindow.Instance != null)
		{
			PetWindow.Instance.RefreshUI();
		}
	}

	/// <summary>
	/// 宠物升品, 资质提升, 技能升级, 学习和锁定被动技能的返回: 宠物ID, 宠物的新数据, 剩余金币, 消耗的道具ID和数量
	/// </summary>
	public void OnUpdatePetData(CMsg Msg)
	{
		ushort usPetID = Msg.PopU16();
		CPetData petData = new CPetData(Msg);
		uint uiGold = Msg.PopU32();
		ushort usItemID = Msg.PopU16();
		ushort usItemCount = Msg.PopU16();
		Single<CAccountData>.Instance.m_PetDataDic[usPetID] = petData;
		Single<CAccountData>.Instance.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = uiGold;
		Single<CAccountData>.Instance.SubItem(usItemID, usItemCount);
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (PetWindow.Instance != null)
		{
			PetWindow.Instance.RefreshUI();
		}
	}

	/// <summary>
	/// 宠物出战返回: extra 为 1 上阵, 0 下阵; 宠物ID. 刷新出战界面, 主界面的宠物和主城里跟随主角的宠物
	/// </summary>
	public void OnChangePet(CMsg Msg)
	{
		ushort usPetID = Msg.PopU16();
		CAccountData account = Single<CAccountData>.Instance;
		// Extra 1 adds the pet once and ignores duplicates. Any other value removes it, and
		// removing a pet that is not in the list changes nothing.
		if (Msg.GetMsgExtra() == 1)
		{
			if (!account.currentPetID.Contains(usPetID))
			{
				account.currentPetID.Add(usPetID);
			}
		}
		else
		{
			account.currentPetID.Remove(usPetID);
		}
		if (PetGoBattle.Instance != null)
		{
			int count = 0;
			PetGoBattle.Instance.UpDatePet(ref count);
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.InitPet();
		}
		CCityCharacter mainRole = Single<CCityManager>.Instance.MainRole;
		// When the pet is deployed, the main role receives it. Otherwise its pet GameObject is
		// destroyed and the entry is dropped, and nothing happens if the role had no such pet.
		if (mainRole != null && Msg.GetMsgExtra() == 1)
		{
			mainRole.ChangePet(usPetID);
		}
		else if (mainRole != null && mainRole.m_Pet.ContainsKey(usPetID))
		{
			UnityEngine.Object.Destroy(mainRole.m_Pet[usPetID].gameObject);
			mainRole.m_Pet.Remove(usPetID);
		}
	}
}
