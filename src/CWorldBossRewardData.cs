using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 世界Boss奖励数据
/// </summary>
public class CWorldBossRewardData
{
    /// <summary>
    /// 排名上限
    /// </summary>
    public ushort m_usRankUpper;

    /// <summary>
    /// 排名下限
    /// </summary>
    public ushort m_usRankLower;

    /// <summary>
    /// 道具容器
    /// </summary>
    public List<SItemCountInfo> m_itemCountInfoList;
}
