using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One count range of revivals, from m_usLower to m_usUpper, with its cooldown, item or gem cost
/// and attribute changes applied on revival.
/// </summary>
public class CResurrectData
{
    /// <summary>
    /// 次数上限
    /// </summary>
    public ushort m_usUpper;

    /// <summary>
    /// 次数下限
    /// </summary>
    public ushort m_usLower;

    /// <summary>
    /// 复活冷却
    /// </summary>
    public float m_fCountdown;

    /// <summary>
    /// 使用道具
    /// </summary>
    public SItemCountInfo m_useItem;

    /// <summary>
    /// 使用元宝
    /// </summary>
    public uint m_uiUseGem;

    /// <summary>
    /// 属性改变
    /// </summary>
    public Dictionary<byte, CSkillConfig.CAttributeChange> attChangeDic;

    /// <summary>
    /// 文本简介
    /// </summary>
    public string m_sIntroduction;
}
