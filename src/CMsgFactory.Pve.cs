using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 世界 Boss 信息: Boss 等级, 当前血量, 排行的起止名次, 自己的伤害 (0xFFFFFFFF = 没有), 行数和各行 (SMsgS2CRobbedInfo,
	/// 战斗力一栏是伤害). DemonLevel 的 setter 直接写 LimitActivityWindow 的标签, 所以等级只在界面打开时设置;
	/// 恶魔面板打开时先算血量 (SetBossHp 记下最大血量), 再放排行; 第一次知道血量时先重新显示面板.
	/// </summary>
	public void OnBigBossInfo(CMsg Msg)
	{
		byte ucLevel = Msg.PopU8();
		uint uiHp = Msg.PopU32();
		uint uiFrom = Msg.PopU32();
		uint uiTo = Msg.PopU32();
		uint uiMyHurt = Msg.PopU32();
		ushort usCount = Msg.PopU16();
		LimitActivityManage manage = LimitActivityManage.Instance;
		manage.HurtRankData.Clear();
		for (int i = 0; i < usCount; i++)
		{
			manage.HurtRankData.Add(new SMsgS2CRobbedInfo(Msg));
		}
		bool bHpUnknown = manage.DemonHp <= 0;
		manage.DemonHp = uiHp;
		if (LimitActivityWindow.Instance == null || !LimitActivityWindow.Instance.gameObject.activeInHierarchy)
		{
			return;
		}
		manage.DemonLevel = ucLevel;
		DemonWindow demonWindow = LimitActivityWindow.Instance._demonWindow;
		if (demonWindow.gameObject.activeInHierarchy)
		{
			// 血量还不知道时 SetActiveTime 关了 Boss (冷却的计时也停了): 血量来了就像再次打开一样重新显示 (SetInfo 再请求排行)
			if (bHpUnknown && uiHp > 0)
			{
				LimitActivityWindow.Instance.NoftUI("demon");
				return;
			}
			demonWindow.SetBossHp();
			demonWindow.CreatorHurtRank(uiFrom, uiTo, uiMyHurt);
		}
	}

	/// <summary>
	/// 鼓舞返回: 本场已买的鼓舞次数, 各场的鼓舞标记 (按开始小时的位), 剩下的钻石; 恶魔面板打开时刷新下次鼓舞的价格和加成.
	/// </summary>
	public void OnEncourage(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_TotalCountMap[(ushort)eActionCountType.eACT_WordBossAttFlag] = Msg.PopU32();
		account.m_TotalCountMap[(ushort)eActionCountType.eACT_CourageFlag] = Msg.PopU32();
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = Msg.PopU32();
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (LimitActivityWindow.Instance != null && LimitActivityWindow.Instance._demonWindow.gameObject.activeInHierarchy)
		{
			LimitActivityWindow.Instance._demonWindow.RefurbishUI();
		}
	}

	/// <summary>
	/// 买掉挑战冷却返回: 冷却结束的时间 (0 = 没有冷却), 剩下的钻石; 界面打开时重新显示恶魔面板 (按新的冷却计时).
	/// </summary>
	public void OnBuyWorldBossCD(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_TotalCountMap[(ushort)eActionCountType.eACT_BigBossChallenge] = Msg.PopU32();
		account.m_CoinArray[(int)CAccountData.eCoinType.eCT_Gem] = Msg.PopU32();
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (LimitActivityWindow.Instance != null)
		{
			LimitActivityWindow.Instance.NoftUI("demon");
		}
	}
}
