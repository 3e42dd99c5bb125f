using System.Collections.Generic;

public partial class CMsgFactory
{
	/// <summary>
	/// 邮件列表: 数量, 再每封 ID, 发送时间, 标题, 内容 (Mail.txt 模板 ID 加参数, 以 \t 分开), 货币表 (u8 类型, u32 数量),
	/// 物品表 (u16 物品ID, u16 数量). 整个列表替换 mailData, 再刷新邮件窗口和主界面的邮件提示.
	/// </summary>
	public void OnEmail(CMsg Msg)
	{
		List<SMsgEmail> mailData = Single<CUIManager>.Instance.mailData;
		mailData.Clear();
		ushort usCount = Msg.PopU16();
		for (int i = 0; i < usCount; i++)
		{
			SMsgEmail data = new SMsgEmail();
			Msg.Deserialize(ref data.uiEmailID).Deserialize(ref data.uiSendTime).Deserialize(ref data.strTitle).Deserialize(ref data.strContent)
				.Deserialize(ref data.CoinDic);
			data.strTitle = StringX.GetStringFormEmail(data.strTitle);
			data.strContent = StringX.GetStringFormEmail(data.strContent);
			ushort usItemCount = Msg.PopU16();
			for (int j = 0; j < usItemCount; j++)
			{
				SItemCountInfo item = new SItemCountInfo();
				item.usItemId = Msg.PopU16();
				item.usCount = Msg.PopU16();
				data.ItemVec.Add(item);
			}
			mailData.Add(data);
		}
		if (MailWindow.Instance != null && MailWindow.Instance.gameObject.activeSelf)
		{
			MailWindow.Instance.InitData();
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.OnRefreshMailState();
		}
	}

	/// <summary>
	/// 领取邮件附件: 邮件 ID, 再是加到账号上的奖励 (CBonus). 邮件从列表和窗口中移除.
	/// </summary>
	public void OnEmailItem(CMsg Msg)
	{
		uint uiEmailID = Msg.PopU32();
		new CBonus(Msg, true);
		Single<CUIManager>.Instance.RemoveEmail(uiEmailID);
		if (MailWindow.Instance != null)
		{
			MailWindow.Instance.SubMailItem(uiEmailID);
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.OnRefreshMailState();
		}
	}

	/// <summary>
	/// 所有奖励活动的状态: 活动类型到领取状态的表 (uint.MaxValue 为活动关闭), 写进 m_BonusDic, 再刷新活动按钮的红点.
	/// </summary>
	public void OnAllBonusEvent(CMsg Msg)
	{
		Dictionary<uint, uint> bonusDic = new Dictionary<uint, uint>();
		Msg.Deserialize(ref bonusDic);
		foreach (KeyValuePair<uint, uint> item in bonusDic)
		{
			Single<CAccountData>.Instance.m_BonusDic[item.Key] = item.Value;
		}
		Single<ActivityUtility>.Instance.ShowRed();
	}

	/// <summary>
	/// 新手信息 (GuideManager.StartGuide 的请求, 剧情结束后的下一个新手事件): 引导组合和事件序号, 再由 GuideManager.Get 播放 (65535 为无引导).
	/// </summary>
	public void OnNewbieInfo(CMsg Msg)
	{
		Single<CAccountData>.Instance.usAssembleIdx = Msg.PopU16();
		Single<CAccountData>.Instance.usEventIdx = Msg.PopU16();
		GuideManager.Instance.Get();
	}

	/// <summary>
	/// 任务列表更新: 进行中, 可领奖, 已领奖的任务 (任务类型到任务ID表, 与角色数据中的顺序相同), 再刷新任务红点和任务窗口.
	/// </summary>
	public void OnTaskList(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_TaskInHand.Clear();
		account.m_TaskComplete.Clear();
		account.m_TaskFinished.Clear();
		Msg.Deserialize(ref account.m_TaskInHand).Deserialize(ref account.m_TaskComplete).Deserialize(ref account.m_TaskFinished);
		Single<TaskUtility>.Instance.ShowRed();
		if (TaskWindow.Instance != null && TaskWindow.Instance.gameObject.activeInHierarchy)
		{
			TaskWindow.Instance.SetUI();
		}
	}

	/// <summary>
	/// 领取任务奖励: 任务ID, 加到账号上的奖励 (CBonus), 新的活跃度, 再是更新后的任务列表 (OnTaskList). 宝箱的奖励窗口随之关闭.
	/// </summary>
	public void OnApplyAward(CMsg Msg)
	{
		ushort usTaskID = Msg.PopU16();
		new CBonus(Msg, true);
		Single<CAccountData>.Instance.m_usLiveness = Msg.PopU16();
		OnTaskList(Msg);
		if (TaskAwardWindow.Instance != null && TaskAwardWindow.Instance.gameObject.activeInHierarchy)
		{
			TaskAwardWindow.Instance.Close();
		}
	}

	/// <summary>
	/// 进入签到: 月份 (Sign.xml 的 OpenMonth), 今天是几号, 本月签到的位标识, 本月的天数; 签到窗口按天显示奖励, 标出已签的天.
	/// </summary>
	public void OnEnterSign(CMsg Msg)
	{
		byte btMonth = Msg.PopU8();
		byte btToday = Msg.PopU8();
		Single<CAccountData>.Instance.uiSignInfo = Msg.PopU32();
		byte btDays = Msg.PopU8();
		if (SignInWindow.Instance != null)
		{
			SignInWindow.Instance.cacheDay = btToday;
			for (byte i = 1; i <= btDays; i++)
			{
				SignInWindow.Instance.InitUI(btMonth, i);
			}
			SignInWindow.Instance.RefreshAwardState();
		}
		Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_Sign);
	}

	/// <summary>
	/// 签到: 新的签到位标识, 再是加到账号上的当天奖励 (CBonus).
	/// </summary>
	public void OnDailySign(CMsg Msg)
	{
		Single<CAccountData>.Instance.uiSignInfo = Msg.PopU32();
		new CBonus(Msg, true);
		if (SignInWindow.Instance != null)
		{
			SignInWindow.Instance.RefreshAwardState();
			SignInWindow.Instance.RefreshPlayerInfo();
		}
		Single<ActivityUtility>.Instance.RefreshUI(eRewardActivityType.eBET_Sign);
	}

	/// <summary>
	/// 首充礼包的奖励 (CBonus, 只显示), 填进首充面板.
	/// </summary>
	public void OnFirstPay(CMsg Msg)
	{
		CBonus bonus = new CBonus(Msg, false);
		if (RewardActivity_First.Instance != null)
		{
			RewardActivity_First.Instance.InitRewardActivityFirst(bonus);
		}
	}

	/// <summary>
	/// 领取首充礼包: 加到账号上的奖励 (CBonus), 礼包的新状态; 关闭首充窗口, 主界面的首充按钮随状态改变.
	/// </summary>
	public void OnFirstPayBonus(CMsg Msg)
	{
		new CBonus(Msg, true);
		Single<CAccountData>.Instance.SetBonusState(eRewardActivityType.eRAT_First, Msg.PopU32());
		if (FirstGiftWindow.Instance != null)
		{
			FirstGiftWindow.Instance.gameObject.SetActive(false);
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.ShowFirstGift();
		}
	}

	/// <summary>
	/// 在线礼包的各档: 数量, 再每档 COnlineGiftInfo (序号, 需要的在线秒数, 奖励); 再刷新主界面的在线礼包计时和活动红点.
	/// </summary>
	public void OnOnlineGiftInfo(CMsg Msg)
	{
		Dictionary<byte, COnlineGiftInfo> giftDic = Single<CAccountData>.Instance.m_onlineGiftInfoDic;
		giftDic.Clear();
		ushort usCount = Msg.PopU16();
		for (int i = 0; i < usCount; i++)
		{
			COnlineGiftInfo info = new COnlineGiftInfo(Msg);
			giftDic[info.btIndex] = info;
		}
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.SetOnlineGiftTime();
		}
		Single<ActivityUtility>.Instance.ShowRed();
	}

	/// <summary>
	/// 领取周/月任务的总奖励: 任务类型, 加到账号上的奖励 (CBonus); 其完成计数记为已领 (uint.MaxValue, 与 TaskUtility.GetTotalTaskState
	/// 读的计数相同), 再刷新任务红点和任务窗口.
	/// </summary>
	public void OnRandTaskBonus(CMsg Msg)
	{
		eTaskType type = (eTaskType)Msg.PopU8();
		new CBonus(Msg, true);
		eActionCountType countType = type != eTaskType.eTT_WeeklyTask ? eActionCountType.eACT_FinishDailyTask : eActionCountType.eACT_FinishWeeklyTask;
		Single<CAccountData>.Instance.m_TotalCountMap[(ushort)countType] = uint.MaxValue;
		Single<TaskUtility>.Instance.ShowRed();
		if (TaskWindow.Instance != null && TaskWindow.Instance.gameObject.activeInHierarchy)
		{
			TaskWindow.Instance.SetUI();
		}
	}
}
