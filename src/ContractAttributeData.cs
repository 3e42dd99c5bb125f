using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 契约属性数据
/// </summary>
public class ContractAttributeData
{   
    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 等级
    /// </summary>
    public byte Level;

    /// <summary>
    /// 契约基础属性
    /// </summary>
    public Dictionary<byte,ushort> BaseAttributeDic;

   /// <summary>
    /// 契约额外属性
    /// </summary>
    public Dictionary<byte, ushort> ExtraAttributeDic;

    /// <summary>
    ///契灵属性战力评估
    /// </summary>
    public UInt32 Force;

    /// <summary>
    /// 升下一级所需水晶
    /// </summary>
    public UInt32 LevelUpExp;

    /// <summary>
    /// 化身契约增加
    /// </summary>
    public UInt32 ContractCost;

    /// <summary>
    /// 增强成功获得水晶
    /// </summary>
    public UInt32 EnhanceExp;
}
