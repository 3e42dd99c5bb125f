using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// City mode settings; the Lord position, rotation and scale place the throne model, and the times
/// and counts are read as whole numbers.
/// </summary>
public class CCityData
{
    /// <summary>
    /// 占卜CD时间(小时)
    /// </summary>
    public ushort CultCostTime;

    /// <summary>
    /// 最大占卜次数
    /// </summary>
    public ushort MaxCultCount;

    /// <summary>
    /// 挑战令最大值
    /// </summary>
    public ushort MaxChallengeCount;

    /// <summary>
    /// 投票话费钻石
    /// </summary>
    public ushort VoteGoldCount;

    /// <summary>
    /// 点兵话费钻石
    /// </summary>
    public ushort CultGoldCount;

    /// <summary>
    /// 装载钻石花费
    /// </summary>
    public ushort LoadDiamondCount;

    /// <summary>
    /// 装载金币花费
    /// </summary>
    public ushort LoadGoldCount;

    /// <summary>
    /// 禁言玩家上限
    /// </summary>
    public ushort MutePlayerMaxCount;

    /// <summary>
    /// 禁言时间
    /// </summary>
    public List<ushort> MuteTimeList;

    /// <summary>
    /// 怪物ID
    /// </summary>
    public uint MonsterID;

    /// <summary>
    /// 投票限制时间
    /// </summary>
    public uint VoteLimitTime;

    /// <summary>
    /// 刷新装载的时间
    /// </summary>
    public uint UpdateLoadTime;

    /// <summary>
    /// 刷新装载的天数
    /// </summary>
    public uint UpdateLoadDay;

    /// <summary>
    /// 王坐席位置
    /// </summary>
    public Vector3 LordPosition;

    /// <summary>
    /// 王坐旋转
    /// </summary>
    public Vector3 LordRotation;

    /// <summary>
    /// 王坐缩放
    /// </summary>
    public Vector3 LordScale;

    /// <summary>
    /// 战斗场景ID
    /// </summary>
    public uint LordFightSceneId;

    /// <summary>
    /// 称号ID
    /// </summary>
    public byte LordTitleId;

    /// <summary>
    /// 解锁等级
    /// </summary>
    public byte UnlockLevel;

}
