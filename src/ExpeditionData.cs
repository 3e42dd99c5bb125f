using UnityEngine;

/// <summary>
/// 本次远征配置数据
/// </summary>
public class ExpeditionData
{
	/// <summary>
	/// 副本ID
	/// </summary> 
	public ushort sceneID;
	/// <summary>
	/// 难度等级ID
	/// </summary> 
	public byte levelID;
	/// <summary>
	/// 经验获得
	/// </summary> 
	public ushort exp;
	/// <summary>
	/// 金币获得
	/// </summary> 
	public ushort gold;
	/// <summary>
	/// 主奖品ID
	/// </summary> 
	public ushort rewardID;
	/// <summary>
	/// 奖品数量
	/// </summary> 
	public ushort rewardCount;
	/// <summary>
	/// 副本名字
	/// </summary> 
	public string levelName;
	/// <summary>
	/// 副本战力评估
	/// </summary>
	public float battlePower;
	/// <summary>
	/// 正常挑战次数,0是无限次挑战
	/// </summary> 
	public ushort playCount;
	/// <summary>
	/// 挑战失败的次数
	/// </summary> 
	public ushort failCount;
	/// <summary>
	/// 额外vip信息
	/// </summary> 
	public System.Collections.Generic.Dictionary<byte, ushort> resterVipInfo;
	/// <summary>
	/// 需要VIP等级
	/// </summary> 
	public ushort resetVipLv;
	/// <summary>
	/// 挑战最大次数
	/// </summary> 
	public ushort resetCount;
	/// <summary>
	/// 神迹钻石
	/// </summary> 
	public uint uiDreamStone;
	/// <summary>
	/// 伤害比例
	/// </summary> 
	public float fHPRate;
	/// <summary>
	/// 宝箱组ID
	/// </summary> 
	public uint baodiID;
}
