using System.Collections.Generic;

public partial class CMsgFactory
{
	/// <summary>
	/// 领取了远征关卡宝箱: 新的远征奖励位标识 (eACT_ExpeditionBonus, 第 levelID 位为已领取), 加到账号上的奖励 (CBonus: 金币,
	/// 钻石, 物品); 宝箱的奖励窗口随之关闭, 远征地图刷新.
	/// </summary>
	public void OnExpeditionBonus(CMsg Msg)
	{
		Single<CAccountData>.Instance.SetTotalCountMap(eActionCountType.eACT_ExpeditionBonus, Msg.PopU32());
		new CBonus(Msg, true);
		if (TaskAwardWindow.Instance != null && TaskAwardWindow.Instance.gameObject.activeInHierarchy)
		{
			TaskAwardWindow.Instance.Close();
		}
		if (ExpeditionWindow.Instance != null)
		{
			ExpeditionWindow.Instance.Refresh();
		}
	}

	/// <summary>
	/// 进入远征关卡的编队界面: 敌方编队人数, 每人的角色 ID 和 SMsgArenaMemberInfo; 记为该关的敌方编队, 编队窗口显示敌我双方.
	/// </summary>
	public void OnEnterExpeditionMenu(CMsg Msg)
	{
		List<CArenaMember> list = new List<CArenaMember>();
		ushort count = Msg.PopU16();
		for (int i = 0; i < (int)count; i++)
		{
			uint uiPlayerID = Msg.PopU32();
			SMsgArenaMemberInfo sMsgArenaMemberInfo = new SMsgArenaMemberInfo(Msg);
			sMsgArenaMemberInfo.ArenaMember.uiPlayerID = uiPlayerID;
			list.Add(sMsgArenaMemberInfo.ArenaMember);
		}
		if (TeamInfoWindow.Instance != null)
		{
			TeamInfoWindow.Instance.AddEnemyDataInfo(list);
			TeamInfoWindow.Instance.InitData();
		}
	}
}
