using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会探险数据
/// </summary>
public class CGuildExploration
{
    /// <summary>
    /// 场景类型，对应于场景配置表SceneTable.SType
    /// </summary>
    public byte m_btSceneType;

    /// <summary>
    /// 消耗贡献度
    /// </summary>
    public uint m_uiNeed;

    /// <summary>
    /// 副本名称
    /// </summary>
    public string m_sName;

    /// <summary>
    /// 副本描述
    /// </summary>
    public string m_sDescribe;

    /// <summary>
    /// 探险数据列表
    /// 由公会等级对应
    /// </summary>
    public List<CExplorationData> m_explorationDataList;
}

/// <summary>
/// One exploration entry; whether it can be entered depends on btGuildLevel, and btCount limits the
/// attempts.
/// </summary>
public class CExplorationData
{
    /// <summary>
    /// 副本 id
    /// </summary>
    public UInt16 usSceneID;

    /// <summary>
    /// 副本图标
    /// </summary>
    public string sIcon;

    /// <summary>
    /// 副本名称
    /// </summary>
    public string sName;

    /// <summary>
    /// 需要公会等级
    /// </summary>
    public byte btGuildLevel;

    /// <summary>
    /// 副本描述
    /// </summary>
    public string sDescribe;

    /// <summary>
    /// 探险次数
    /// </summary>
    public byte btCount;
}
