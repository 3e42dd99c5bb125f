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
}
