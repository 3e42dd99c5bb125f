using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 世界Boss最后奖励随机区间
/// </summary>
public class CWorldBossReward
{
    /// <summary>
    /// 人物等级上限
    /// </summary>
    public ushort m_usLevelUpper;

    /// <summary>
    /// 人物等级下限
    /// </summary>
    public ushort m_usLevelLower;

    /// <summary>
    /// ID查找表，已废弃
    /// </summary>
    public List<SItemCountInfo> m_lastRewardList;

    /// <summary>
    /// 世界Boss奖励数据链表
    /// </summary>
    public List<CWorldBossRewardData> m_worldBossRewardDataList;
}
