using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 城主数据 (RoleSelectWindow 请求): 是否有城主 (u8); 没有时各状态回到无城主 (HomeServer);
	/// 有时是城主的角色 ID 和 SMsgArenaMemberInfo (城中的城主模型按它加载; 进入游戏时与自己的角色 ID 比较, 定是否城主).
	/// </summary>
	public void OnCityMasterData(CMsg Msg)
	{
		if (Msg.PopU8() == 0)
		{
			new HomeServer(eTestType.CityHome).Update(Msg);
			return;
		}
		uint uiPlayerID = Msg.PopU32();
		CityDataManage.Instance.CityArena = new SMsgArenaMemberInfo(Msg).ArenaMember;
		CityDataManage.Instance.CityArena.uiPlayerID = uiPlayerID;
		CityDataManage.Instance.IsHaveCity = true;
	}

	/// <summary>
	/// 城主投票榜的一页 (CityWindow 打开时, Vote 打开与下拉时): 首名次, 末名次, 自己的名次 (0 = 不在榜上), 行数,
	/// 各行的玩家简要信息 (SMsgS2CRobbedInfo) 与得票数. 第一页重新开始; 在榜上的玩家不能再挑战 (OnRank);
	/// 打开的投票页重建各行, 城主界面刷新.
	/// </summary>
	public void OnCityMasterRankInfo(CMsg Msg)
	{
		uint uiFrom = Msg.PopU32();
		uint uiTo = Msg.PopU32();
		uint uiSelf = Msg.PopU32();
		ushort usCount = Msg.PopU16();
		if (uiFrom == 1)
		{
			CityDataManage.Instance.VoteRankData.Clear();
		}
		for (int i = 0; i < usCount; i++)
		{
			SMsgS2CRobbedInfo info = new SMsgS2CRobbedInfo(Msg);
			CityDataManage.Instance.VoteRankData.Add(VoteData.SetVoteData(info, Msg.PopU32()));
		}
		CityDataManage.Instance.OnRank = uiSelf != 0;
		if (CityWindow.Instance == null || !CityWindow.Instance.gameObject.activeInHierarchy)
		{
			return;
		}
		if (CityWindow.Instance._voteObj.activeInHierarchy)
		{
			Vote vote = CityWindow.Instance._voteObj.GetComponent<Vote>();
			vote.ClearItem();
			vote.Creator(uiFrom, uiTo, uiSelf);
		}
		CityWindow.Instance.UpdateUI();
	}

	/// <summary>
	/// 膜拜 (玩家) 与领取俸禄 (城主) 的回复: 今天的次数 (膜拜 112, 俸禄 114), 金币与钻石的新总数;
	/// 主界面刷新, CityWorship 弹出所得并刷新城主界面的次数.
	/// </summary>
	public void OnCityWorship(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		ushort usCountType = (eServerPrivate)Msg.GetMsgType() == eServerPrivate.MSG_MBC_ACK_CITY_SALARY ? (ushort)eActionCountType.eACT_CitySalary : (ushort)eActionCountType.eACT_CityWorshipCount;
		account.m_TotalCountMap[usCountType] = Msg.PopU32();
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = Msg.PopU32();
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = Msg.PopU32();
		CityDataManage.Instance.IsGetGold = account.m_TotalCountMap[(ushort)eActionCountType.eACT_CitySalary] != 0;
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		new CityWorship(eTestType.CityWorship).Update(Msg);
	}

	/// <summary>
	/// 投票的回复: 今天的投票次数 (111), 金币的新总数; 主界面刷新, CityVote 藏起投票页的各投票按钮并弹出所得.
	/// </summary>
	public void OnCityVote(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_TotalCountMap[(ushort)eActionCountType.eACT_CityVoteCount] = Msg.PopU32();
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gold] = Msg.PopU32();
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		new CityVote(eTestType.CityVote).Update(Msg);
	}

	/// <summary>
	/// 重置的回复: 是否已重置 (115), 今天的挑战次数 (110), 钻石的新总数; 挑战按钮按新的次数判断.
	/// </summary>
	public void OnCityRoll(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_TotalCountMap[(ushort)eActionCountType.eACT_CityDailyRoll] = Msg.PopU32();
		account.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount] = Msg.PopU32();
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = Msg.PopU32();
		CityDataManage.Instance.CityTimes = account.m_TotalCountMap[(ushort)eActionCountType.eACT_CityChallengeCount];
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
	}
}
