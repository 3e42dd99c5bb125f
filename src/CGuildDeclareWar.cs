using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 公会宣战
/// </summary>
public class CGuildDeclareWar
{
    /// <summary>
    /// 宣战消耗阵营等级
    /// </summary>
    public byte m_btDeclareWarLevel;

    /// <summary>
    /// 每次宣战消耗阵营资金
    /// </summary>
    public byte m_btDeclareWarCount;

    /// <summary>
    /// 同阵营军团集结宣战CD{小时)
    /// </summary>
    public byte m_btDeclareWarCD;

    /// <summary>
    /// 要塞内战斗冷却时间
    /// </summary>
    public float m_fFightCD;

    /// <summary>
    /// 宣战什么时候可以使用
    /// </summary>
    public SLaunchTimer m_declareWar;

    /// <summary>
    /// 军团奖励
    /// </summary>
    public uint m_uiLegionReward;

    /// <summary>
    /// 个人奖励
    /// </summary>
    public SCoin m_personReward;

    /// <summary>
    /// 击败领主奖励
    /// </summary>
    public List<SCoin> m_killRankReward;

    /// <summary>
    /// 阵营宣战描述
    /// </summary>
    public string m_sDescribe;

    /// <summary>
    /// The list is created here so that the loader can append to it without a null check; the other
    /// reference fields start as null.
    /// </summary>
    public CGuildDeclareWar()
    {
        m_killRankReward = new List<SCoin>();
    }
}
