using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 鼓舞数据
/// </summary>
public class CEncourageData
{
    /// <summary>
    /// 鼓舞索引
    /// </summary>
    public byte m_btIndex;

    /// <summary>
    /// 花费
    /// </summary>
    public SCoin m_coin;

    /// <summary>
    /// 属性改变
    /// </summary>
    public Dictionary<byte, CSkillConfig.CAttributeChange> attChangeDic;
}
