using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备洗练的数据
/// </summary>
public class EquipRefineInfo
{
    /// <summary>
    /// 物品ID
    /// </summary>
    public UInt32 ItemId;

    /// <summary>
    /// 洗练等级
    /// </summary>
    public byte RefineLevel;

    /// <summary>
    /// 洗练的属性
    /// </summary>
    public Dictionary<eAttribute, float> RefineAttDic;

    /// <summary>
    /// 消耗的物品ID
    /// </summary>
    public UInt32 needItemID;

    /// <summary>
    /// 消耗的物品ID
    /// </summary>
    public UInt32 EachMaterials;

    /// <summary>
    /// 洗练度
    /// </summary>
    public UInt16 BarMax;

    /// <summary>
    /// 显示属性
    /// </summary>
    public Dictionary<eAttribute, float> ShowAttDic;
}
/// <summary>
/// 装备洗练等级效果的数据
/// </summary>
public class EquipEffectInfo
{
    /// <summary>
    /// 品阶
    /// </summary>
    public byte RefineLevel;

    /// <summary>
    /// 描述
    /// </summary>
    public string Introduction;
}
