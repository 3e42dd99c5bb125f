using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 世界Boss
/// </summary>
public class CWorldBoss
{
    /// <summary>
    /// 场景ID
    /// </summary>
    public ushort m_usSceneID;

    /// <summary>
    /// 副本说明介绍
    /// </summary>
    public string m_sIntroduction;

    /// <summary>
    /// 膜拜时间
    /// </summary>
    public float m_fNoticeTime;

    /// <summary>
    /// 最后奖励消失时间
    /// </summary>
    public float m_fDurationTime;

    /// <summary>
    /// 鼓舞最大次数
    /// </summary>
    public byte m_btEncourageCount;

    /// <summary>
    /// Boss唯一ID
    /// </summary>
    public uint m_worldBossID;

    /// <summary>
    /// 开始时间
    /// </summary>
    public List<byte> m_startList;

    /// <summary>
    /// 挑战数据链表
    /// </summary>
    public List<CChallengeData> m_challengeDataList;

    /// <summary>
    /// 鼓舞数据字典
    /// </summary>
    public Dictionary<byte, CEncourageData> m_encourageDataDic;
}
