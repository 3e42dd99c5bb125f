using System;
using UnityEngine;

/// <summary>
/// 契约数据
/// </summary>
public class ContractData
{
    /// <summary>
    /// ID
    /// </summary>
    public ushort ID;

    /// <summary>
    /// 契约名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 图标名称
    /// </summary>
    public string IconName;

    /// <summary>
    /// 激活时间
    /// </summary>
    public UInt32 ActiveTime;

    /// <summary>
    /// 稀有度
    /// </summary>
    public byte Rarity;

    /// <summary>
    /// 模型ID
    /// </summary>
    public UInt32 Model;

    /// <summary>
    ///  ui面板的大小
    /// </summary>
    public float UISize;

    /// <summary>
    /// ui面板旋转角度
    /// </summary>
    public float UIRotationY;

    /// <summary>
    /// 等级上限
    /// </summary>
    public byte LevelCap;

    /// <summary>
    /// 武将ID
    /// </summary>
    public ushort HeroID;

    /// <summary>
    /// 契约技能1
    /// </summary>
    public UInt32 ContractSkill01;

    /// <summary>
    /// 契约技能2
    /// </summary>
    public UInt32 ContractSkill02;

    /// <summary>
    /// 契约技能1名称
    /// </summary>
    public string eContractSkill01Name;

    /// <summary>
    /// 契约技能1条件
    /// </summary>
    public string eContractSkill01Condition;

    /// <summary>
    /// 契约技能3
    /// </summary>
    public UInt32 ContractSkill03;

    /// <summary>
    /// 契约技能3名称
    /// </summary>
    public string eContractSkill03Name;

    /// <summary>
    /// 契约技能3条件
    /// </summary>
    public string ContractSkill03Condition;

    /// <summary>
    /// 契约技能4
    /// </summary>
    public UInt32 ContractSkill04;

    /// <summary>
    /// 契约技能4名称
    /// </summary>
    public string ContractSkill04Name;

    /// <summary>
    /// 契约技能4条件
    /// </summary>
    public string ContractSkill04Condition;

    /// <summary>
    /// 契约时间
    /// </summary>
    public UInt32 ContractTime;

    /// <summary>
    /// CD时间
    /// </summary>
    public UInt32 CDTime;

    /// <summary>
    /// 公共CD
    /// </summary>
    public UInt32 PublicCD;

    /// <summary>
    /// 契约好上限
    /// </summary>
    public byte MaxContract;
}
