using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会剿匪
/// </summary>
public class CGuildSuppress
{
    /// <summary>
    /// 消耗贡献度
    /// </summary>
    public uint m_uiNeed;

    /// <summary>
    /// 副本描述
    /// </summary>
    public string m_sDescribe;

    /// <summary>
    /// 副本名称
    /// </summary>
    public string m_sName;

    /// <summary>
    /// 场景类型，对应于场景配置表SceneTable.SType
    /// </summary>
    public byte m_btSceneType;

    /// <summary>
    /// 剿匪数据列表,等级对应有变化
    /// </summary>
    public List<CGuildSuppressData> m_guildSuppressDataList;
}

/// <summary>
/// One suppression entry tied to a guild level, with separate rewards for the legion and for the
/// member.
/// </summary>
public class CGuildSuppressData
{
    /// <summary>
    /// 副本 id
    /// </summary>
    public ushort m_usSceneID;

    /// <summary>
    /// 怪物组ID
    /// </summary>
    public ushort m_usMonsterID;

    /// <summary>
    /// 需要公会等级
    /// </summary>
    public byte m_btGuildLevel;

    /// <summary>
    /// 副本图标
    /// </summary>
    public string m_sIcon;

    /// <summary>
    /// 剿匪次数
    /// </summary>
    public byte m_btCount;

    /// <summary>
    /// 军团战力奖励
    /// </summary>
    public List<SItemCountInfo> legionReward;

    /// <summary>
    /// 个人战功奖励
    /// </summary>
    public List<SItemCountInfo> PresonReward;
}
