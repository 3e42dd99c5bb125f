/*
 * Decodes guild-related server messages and applies them to the CAccountData singleton and the
 * guild windows. The static readers ReadGuildInfo, ReadGuildMember and ReadFurnaces each consume
 * one record in fixed wire order. The list and war handlers reuse them, so a record layout only
 * has to be changed in its reader. Handlers that carry a status check GetMsgExtra first and leave
 * all state untouched when it is nonzero. UI is only refreshed for windows whose instance exists,
 * and most handlers also require an active GameObject.
 */
using System.Collections.Generic;

public partial class CMsgFactory
{
	/// <summary>
	/// 公会信息: 公会ID, 名字, 图标, 等级, 经验, 公告, 加入等级, 自动加入, 管理人数, 宣战攻击/防守的公会,
	/// 宣战时间, 今日宣战次数, 成员角色ID列表 (u16 个数).
	/// </summary>
	public static CGuildInfo ReadGuildInfo(CMsg Msg)
	{
		CGuildInfo info = new CGuildInfo();
		// Each chained Deserialize returns the message, so reading continues in order. The field
		// order here is the wire order and must not be rearranged.
		Msg.Deserialize(ref info.uiGuildID).Deserialize(ref info.GuildName).Deserialize(ref info.ucIcon).Deserialize(ref info.ucGuildLevel);
		Msg.Deserialize(ref info.uiGuildExp).Deserialize(ref info.Notice).Deserialize(ref info.ucJoinLevelMin).Deserialize(ref info.ucAotuJoin);
		Msg.Deserialize(ref info.ucManageNum).Deserialize(ref info.uiGuildAtkID).Deserialize(ref info.uiGuildDefID);
		Msg.Deserialize(ref info.uiWarTime).Deserialize(ref info.uiGuildCount);
		// The member list is a u16 count followed by that many u32 character IDs; a count of 0
		// leaves MemberList empty.
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			info.MemberList.Add(Msg.PopU32());
		}
		return info;
	}

	/// <summary>
	/// 公会列表的一页: 公会总数, 本页个数, 各公会的信息; 打开的公会界面随之刷新.
	/// </summary>
	public void OnGuildList(CMsg Msg)
	{
		SMsgS2CGuildList list = new SMsgS2CGuildList();
		// usTotal is the number of guilds overall; only the second u16 counts the records in this
		// page.
		list.usTotal = Msg.PopU16();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			list.GuildList.Add(ReadGuildInfo(Msg));
		}
		if (UI_GuildWindow.Instance != null)
		{
			// The list is handed to the guild window whenever it exists, even when it is hidden.
			UI_GuildWindow.Instance.SetGuildList(list);
		}
	}

	/// <summary>
	/// 自己公会的信息 (创建, 加入, 请求公会信息后): 刚有公会时公会界面换成我的公会, 否则刷新.
	/// </summary>
	public void OnGuildInfo(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// This is evaluated before the guild ID is overwritten. A stored ID of 0 means the player
		// had no guild, so this reply is the first one after creating or joining.
		bool bJoined = account.m_uiGuildID == 0;
		account.m_selfGuildInfo = ReadGuildInfo(Msg);
		// The account's guild ID is copied from the decoded info, which keeps the two values in
		// step.
		account.m_uiGuildID = account.m_selfGuildInfo.uiGuildID;
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			if (bJoined)
				UI_GuildWindow.Instance.InitGuildState();
			else
				UI_GuildWindow.Instance.UpdateGuild();
		}
		if (TemplateDeclareWar.Instance != null)
		{
			TemplateDeclareWar.Instance.RefreshInfo();
		}
	}

	/// <summary>
	/// 公会成员: 职位, 账号ID, 角色ID, 公会ID, 贡献, 离线时间, 然后是玩家简要信息 (SMsgS2CRobbedInfo).
	/// </summary>
	public static SMsgS2CGuildMemberData ReadGuildMember(CMsg Msg)
	{
		SMsgS2CGuildMemberData data = new SMsgS2CGuildMemberData();
		// The member's own fields come first; then SMsgS2CRobbedInfo's constructor reads the rest
		// of the record from the same message.
		Msg.Deserialize(ref data.info.btJobTitle).Deserialize(ref data.info.uiAccountID).Deserialize(ref data.info.uiCharID);
		Msg.Deserialize(ref data.info.uiGuildID).Deserialize(ref data.info.Contribution).Deserialize(ref data.info.uiOfflineTime);
		data.robbed = new SMsgS2CRobbedInfo(Msg);
		return data;
	}

	/// <summary>
	/// 一页公会成员: 个数, 各成员; 打开的成员页随之刷新.
	/// </summary>
	public void OnGuildMembers(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		// A new list replaces the old one, so each reply stands as the complete page rather than
		// an addition.
		account.m_GuildMemberTipsList = new List<SMsgS2CGuildMemberData>();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			account.m_GuildMemberTipsList.Add(ReadGuildMember(Msg));
		}
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			UI_GuildWindow.Instance.UpdateMyGuild();
		}
		if (GuildMemberSet.Instance != null)
		{
			GuildMemberSet.Instance.Refresh();
		}
	}

	/// <summary>
	/// 自己的成员信息刷新公会界面.
	/// </summary>
	public void OnViewGuildMember(CMsg Msg)
	{
		SMsgS2CGuildMemberData data = ReadGuildMember(Msg);
		CAccountData account = Single<CAccountData>.Instance;
		// The record is always read first. If it belongs to another character, it is discarded and
		// nothing is refreshed.
		if (data.info.uiCharID != account.m_uiCharID)
		{
			return;
		}
		account.m_selfMemberData = data;
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			UI_GuildWindow.Instance.UpdateGuild();
		}
	}

	/// <summary>
	/// 离开或解散公会 (extra 0 为成功): 清掉公会数据, 公会界面换回创建与加入.
	/// </summary>
	public void OnLeaveGuild(CMsg Msg)
	{
		// A nonzero extra means failure, and the current guild data is kept.
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		CAccountData account = Single<CAccountData>.Instance;
		account.m_uiGuildID = 0;
		account.m_selfGuildInfo = null;
		account.m_selfMemberData = null;
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			UI_GuildWindow.Instance.InitGuildState();
		}
	}

	/// <summary>
	/// 公会的申请列表: 个数, 各申请人的简要信息 (SMsgS2CRobbedInfo); 打开的申请页随之刷新.
	/// </summary>
	public void OnGuildApplyList(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		account.m_listGuildApplyTip = new List<SMsgS2CRobbedInfo>();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			account.m_listGuildApplyTip.Add(new SMsgS2CRobbedInfo(Msg));
		}
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			UI_GuildWindow.Instance.UpdateMyGuild();
		}
	}

	/// <summary>
	/// 接受申请 (extra 0 为成功): 申请人的角色ID; 申请人从申请列表移入成员列表, 公会界面刷新人数.
	/// </summary>
	public void OnAcceptApply(CMsg Msg)
	{
		// The character ID is popped before the status check. With a nonzero extra or no guild
		// info, nothing else is read or changed.
		uint uiCharID = Msg.PopU32();
		CAccountData account = Single<CAccountData>.Instance;
		if (Msg.GetMsgExtra() != 0 || account.m_selfGuildInfo == null)
		{
			return;
		}
		if (account.m_listGuildApplyTip != null)
		{
			// Every application from that character is dropped. The Contains check below keeps a
			// member from being listed twice.
			account.m_listGuildApplyTip.RemoveAll(tip => tip.uiCharID == uiCharID);
		}
		if (!account.m_selfGuildInfo.MemberList.Contains(uiCharID))
		{
			account.m_selfGuildInfo.MemberList.Add(uiCharID);
		}
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			UI_GuildWindow.Instance.UpdateGuild();
		}
	}

	/// <summary>
	/// 捐献 (extra 0 为成功): 变了的公会计数 (u16 个数, 键, 新值), 货币变化, 公会的新经验; 主界面的货币, 冶炼界面和公会界面随之刷新.
	/// </summary>
	public void OnDonate(CMsg Msg)
	{
		CAccountData account = Single<CAccountData>.Instance;
		if (Msg.GetMsgExtra() != 0 || account.m_selfGuildInfo == null)
		{
			return;
		}
		// Only the counters that changed are sent. Each received key's value is replaced, and all
		// other counters stay as they were.
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			ushort usKey = Msg.PopU16();
			account.m_GuildCountMap[usKey] = Msg.PopU32();
		}
		// The object is constructed only for what its constructor does with the coin-change fields
		// and is not kept. The guild exp is read after it.
		new SMsgGetCoin(Msg);
		account.m_selfGuildInfo.uiGuildExp = Msg.PopU32();
		if (HomeWindow.Instance != null)
		{
			HomeWindow.Instance.RefreshPlayerInfo();
		}
		if (TemplateMetallurgy.Instance != null)
		{
			TemplateMetallurgy.Instance.Refresh();
		}
		if (UI_GuildWindow.Instance != null && UI_GuildWindow.Instance.gameObject.activeSelf)
		{
			UI_GuildWindow.Instance.UpdateGuild();
		}
	}

	/// <summary>
	/// 进入降魔: 各降魔副本今日的次数 (u16 个数, 场景ID, 次数); 降魔界面随之显示.
	/// </summary>
	public void OnEnterSuppress(CMsg Msg)
	{
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			ushort usSceneID = Msg.PopU16();
			// Each count is a u8 per scene and overwrites the stored count for that scene ID.
			Single<CAccountData>.Instance.m_EctypeCountMap[usSceneID] = Msg.PopU8();
		}
		if (TemplateSuppress.Instance != null)
		{
			TemplateSuppress.Instance.Refresh();
		}
	}

	/// <summary>
	/// 公会技能升级: 换下的技能ID, 换上的技能ID (SMsgS2CGuildSkill); 角色的技能列表随之更换, 技能界面显示新等级.
	/// </summary>
	public void OnGuildSkill(CMsg Msg)
	{
		SMsgS2CGuildSkill skill = new SMsgS2CGuildSkill();
		Msg.Deserialize(ref skill.usRemoveSkillID).Deserialize(ref skill.usAddSkillID);
		List<ushort> skills = Single<CAccountData>.Instance.m_SkillArray;
		// Remove drops the first matching ID, or nothing if absent. Contains then keeps the new ID
		// from being added twice.
		skills.Remove(skill.usRemoveSkillID);
		if (!skills.Contains(skill.usAddSkillID))
		{
			skills.Add(skill.usAddSkillID);
		}
		if (TemplateSkill.Instance != null)
		{
			TemplateSkill.Instance.Refresh(skill);
		}
	}

	/// <summary>
	/// 一个公会的丹炉: 公会ID, 名字, 冶炼等级, 个数, 然后每个丹炉的类型, 占领的公会ID和守卫 (SMsgS2CRobbedInfo, 英雄ID 0 为无人).
	/// </summary>
	public static Dictionary<byte, CGuildFurnace> ReadFurnaces(CMsg Msg, out uint uiGuildID, out string name, out byte btMetaLevel)
	{
		uiGuildID = Msg.PopU32();
		name = Msg.PopUtf8String();
		btMetaLevel = Msg.PopU8();
		Dictionary<byte, CGuildFurnace> dic = new Dictionary<byte, CGuildFurnace>();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			byte btType = Msg.PopU8();
			CGuildFurnace furnace = new CGuildFurnace();
			furnace.guildId = Msg.PopU32();
			furnace.RoleTip = new SMsgS2CRobbedInfo(Msg);
			// Furnaces are keyed by type, so if a type repeats, the later record wins.
			dic[btType] = furnace;
		}
		return dic;
	}

	/// <summary>
	/// 公会的丹炉显示在宣战界面: 自己公会的为防守, 别的公会的为进攻; 该公会记为 LastGuildID.
	/// </summary>
	static void ShowFurnaces(CMsg Msg)
	{
		uint uiGuildID;
		string name;
		byte btMetaLevel;
		// The furnace record is always read, even when the declare-war window is missing, so the
		// message is consumed the same way every time.
		Dictionary<byte, CGuildFurnace> dic = ReadFurnaces(Msg, out uiGuildID, out name, out btMetaLevel);
		if (TemplateDeclareWar.Instance == null)
		{
			return;
		}
		TemplateDeclareWar.Instance.LastGuildID = uiGuildID;
		// For example, if the player's own guild is 12, a reply for guild 12 shows the defend view
		// and any other guild ID shows attack.
		eDeclareWar type = uiGuildID == Single<CAccountData>.Instance.m_uiGuildID ? eDeclareWar.defend : eDeclareWar.attack;
		TemplateDeclareWar.Instance.Refresh(type, name, btMetaLevel, dic);
	}

	/// <summary>
	/// 寻找对手: extra 0 为找到, 对手公会的丹炉 (ReadFurnaces), 宣战界面进入准备; 否则没有对手, 回到寻找, 寻找冷却结束.
	/// </summary>
	public void OnSearchGuild(CMsg Msg)
	{
		// On failure no furnace data is read. The window returns to searching and the search
		// cooldown is cancelled.
		if (Msg.GetMsgExtra() != 0)
		{
			if (TemplateDeclareWar.Instance != null)
			{
				TemplateDeclareWar.Instance.SearchLose();
			}
			if (UI_GuildWindow.Instance != null)
			{
				UI_GuildWindow.Instance.CancelSearchCD();
			}
			return;
		}
		uint uiGuildID;
		string name;
		byte btMetaLevel;
		Dictionary<byte, CGuildFurnace> dic = ReadFurnaces(Msg, out uiGuildID, out name, out btMetaLevel);
		if (TemplateDeclareWar.Instance != null)
		{
			TemplateDeclareWar.Instance.LastGuildID = uiGuildID;
			TemplateDeclareWar.Instance.Refresh(eDeclareWar.ready, name, btMetaLevel, dic);
		}
	}

	/// <summary>
	/// 宣战: extra 0 为成功, 进攻的公会ID, 宣战时间, 今日宣战次数, 然后对手公会的丹炉; 宣战界面进入进攻.
	/// </summary>
	public void OnDeclareGuildWar(CMsg Msg)
	{
		CGuildInfo info = Single<CAccountData>.Instance.m_selfGuildInfo;
		if (Msg.GetMsgExtra() != 0 || info == null)
		{
			return;
		}
		// The war fields are written in place into the player's own guild info, before the
		// opponent's furnaces that follow in the message.
		Msg.Deserialize(ref info.uiGuildAtkID).Deserialize(ref info.uiWarTime).Deserialize(ref info.uiGuildCount);
		ShowFurnaces(Msg);
	}

	/// <summary>
	/// 设置守卫: extra 0 为成功, 然后自己公会的丹炉 (守卫已换上); 宣战界面和成员选择随之刷新.
	/// </summary>
	public void OnSetGuard(CMsg Msg)
	{
		if (Msg.GetMsgExtra() != 0)
		{
			return;
		}
		ShowFurnaces(Msg);
		if (GuildMemberSet.Instance != null)
		{
			GuildMemberSet.Instance.Refresh();
		}
	}

	/// <summary>
	/// 攻击 (进攻) 或夺回 (防守) 一个丹炉的结果, 由服务器定出 (extra 0 为胜): 进攻或防守冷却结束的时间点
	/// (CAccountData.AtkFurnaceCD/DefFurnaceCD), 然后该公会的丹炉 (ReadFurnaces); 宣战界面随之刷新, 冷却中丹炉的按钮锁住.
	/// </summary>
	public void OnFurnaceFight(CMsg Msg, eActionCountType cdType)
	{
		// cdType picks which cooldown counter receives the first u32; the furnace record follows
		// it in the message.
		Single<CAccountData>.Instance.SetTotalCountMap(cdType, Msg.PopU32());
		ShowFurnaces(Msg);
	}

	/// <summary>
	/// 公会战记录: 个数, 每条记录的文字; 宣战界面弹出记录.
	/// </summary>
	public void OnGuildWarReports(CMsg Msg)
	{
		List<string> list = new List<string>();
		ushort usCount = Msg.PopU16();
		for (ushort i = 0; i < usCount; i++)
		{
			// Each report is a single UTF-8 string, read in the order sent.
			list.Add(Msg.PopUtf8String());
		}
		if (TemplateDeclareWar.Instance != null)
		{
			TemplateDeclareWar.Instance.ShowLog(list);
		}
	}
}
