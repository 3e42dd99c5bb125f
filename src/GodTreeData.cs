using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 神树数据
/// </summary>
public class GodTreeData
{
	/// <summary>
	/// 神树等级
	/// </summary>
    public ushort GodTreeLv;

	/// <summary>
	/// 激活升级
	/// </summary>
    public ushort LevelUpExp;

	/// <summary>
	/// 杯中模型ID
	/// </summary>
    public ushort TreeModelID;

	/// <summary>
	/// 占领奖励组
	/// </summary>
    public ushort SnatchRewardID; 

	/// <summary>
	/// 掉落奖品组
	/// </summary>
    public ushort RewardID;

	/// <summary>
	/// 种子ID组
	/// </summary>
    public List<ushort> ItemID;

	/// <summary>
	/// 奖励的经验  
	/// </summary>
    public ushort RewordExp;

	/// <summary>
	/// 领取奖励的时间  
	/// </summary>
    public uint RewordTime;

	/// <summary>
	/// 领取首次奖励的  
	/// </summary>
    public ushort FirstRewardID; 

    /// <summary>
	/// 免费浇水次数  
	/// </summary>
    public ushort FreeTimes; 

    /// <summary>
	/// 刷新CD  
	/// </summary>
    public Dictionary<byte,uint> RefreshTimeDic; 

	/// <summary>
	/// 钻石浇水次数  
	/// </summary>
    public ushort BuyDiamondMax; 

	/// <summary>
	/// 钻石浇水消耗  
	/// </summary>
    public Dictionary<byte, ushort> DiamondConsumptionDic; 

    /// <summary>
	/// 免费浇水减少时间  
	/// </summary>
    public uint FreeReduceHours; 
    
    /// <summary>
	/// 钻石浇水减少时间  
	/// </summary>
    public uint DiamondReduceHours; 
}
