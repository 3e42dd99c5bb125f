using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// 技能升级(单次与一键)的回复: 旧技能ID, 技能位, 新技能ID, 花掉的金币和钻石.
	/// 角色的技能表里旧技能换成新技能, 扣掉花费, 技能界面开着时刷新那一格.
	/// </summary>
	public void OnSkillLevelUp(CMsg Msg)
	{
		ushort usOldSkillID = Msg.PopU16();
		byte btIndex = Msg.PopU8();
		ushort usNewSkillID = Msg.PopU16();
		uint uiGold = Msg.PopU32();
		uint uiGem = Msg.PopU32();
		CAccountData account = Single<CAccountData>.Instance;
		int iPos = account.m_SkillArray.IndexOf(usOldSkillID);
		if (iPos >= 0)
		{
			account.m_SkillArray[iPos] = usNewSkillID;
		}
		account.ChangeItem(CAccountData.eCoinType.eCT_Gold, -(int)uiGold);
		account.ChangeItem(CAccountData.eCoinType.eCT_Gem, -(int)uiGem);
		if (SkillWindow.Instance != null && SkillWindow.Instance.gameObject.activeSelf)
		{
			SkillWindow.Instance.Fresh(btIndex, usNewSkillID, uiGold, uiGem);
		}
	}
}
