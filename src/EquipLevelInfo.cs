using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备升级属性数据
/// </summary>
public class EquipLevelInfo
{
    /// <summary>
    /// 物品ID
    /// </summary>
    public UInt16 ItemId;

    /// <summary>
    /// 等级
    /// </summary>
    public byte Level;

    /// <summary>
    /// 属性
    /// </summary>
    public Dictionary<eAttribute, float> attributeDic;

    /// <summary>
    /// 金币
    /// </summary>
    public UInt32 Gold;

}
