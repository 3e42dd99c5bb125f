public partial class CMsgFactory
{
	/// <summary>
	/// 有人申请加为好友: 他的关系 (SMsgFriendInfo) 和简要信息 (SMsgS2CRobbedInfo), 放进申请列表; 打开的申请页随之刷新.
	/// </summary>
	public void OnFriendApplyList(CMsg Msg)
	{
		SMsgS2CFriendTip tip = new SMsgS2CFriendTip();
		tip.Info = new SMsgFriendInfo(Msg).FriendInfo;
		tip.Tip = new SMsgS2CRobbedInfo(Msg);
		// Applicants are keyed by role ID, so a repeat application replaces the earlier entry.
		Single<CAccountData>.Instance.ApplyFriendDic[tip.Info.uiCharID] = tip;
		if (FriendWindow.Instance != null && FriendWindow.Instance.curState == FriendWindow.FriendState.eApply)
		{
			FriendWindow.Instance.updateFriend(FriendWindow.FriendState.eApply);
		}
	}

	/// <summary>
	/// 同意申请的结果: extra 为 0 时成功, 所选的申请人从申请列表移入好友列表, 界面去掉他的申请行, 刷新好友个数.
	/// </summary>
	public void OnAddFriend(CMsg Msg)
	{
		// The reply carries no applicant, so the handler uses the one selected in FriendWindow. If
		// that window or selection is gone, the account lists stay unchanged.
		if (Msg.GetMsgExtra() != 0 || FriendWindow.Instance == null || FriendWindow.Instance.m_character == null)
		{
			return;
		}
		CAccountData account = Single<CAccountData>.Instance;
		SMsgS2CFriendTip tip = FriendWindow.Instance.m_character;
		account.ApplyFriendDic.Remove(tip.Info.uiCharID);
		// The applicant's info goes into FriendList and the full tip into FriendTipList, both
		// under the same role ID.
		account.FriendList[tip.Info.uiCharID] = tip.Info;
		account.FriendTipList[tip.Info.uiCharID] = tip;
		FriendWindow.Instance.RemoveCharacter();
		FriendWindow.Instance.SetFriendLabel();
	}

	/// <summary>
	/// 拒绝申请的结果: extra 为 0 时成功, 所选的申请人从申请列表和界面去掉.
	/// </summary>
	public void OnCancelFriendApply(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0 || FriendWindow.Instance == null || FriendWindow.Instance.m_character == null)
		{
			return;
		}
		// As with accepting, this relies on the applicant selected in FriendWindow.
		Single<CAccountData>.Instance.ApplyFriendDic.Remove(FriendWindow.Instance.m_character.Info.uiCharID);
		FriendWindow.Instance.RemoveCharacter();
	}

	/// <summary>
	/// 申请加好友的结果: extra 为 0 时已申请; 在推荐页申请的, 该玩家记为已推荐, 界面去掉他的行.
	/// </summary>
	public void OnApplyFriend(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0 || FriendWindow.Instance == null || !FriendWindow.Instance.gameObject.activeInHierarchy)
		{
			return;
		}
		// Only applications made from the recommend tab with a selected row change anything.
		// Elsewhere a success is silent.
		if (FriendWindow.Instance.curState == FriendWindow.FriendState.eRecommend && FriendWindow.Instance.m_character != null)
		{
			FriendWindow.Instance.addRecommendFriendDic();
			FriendWindow.Instance.RemoveCharacter();
		}
	}
}
