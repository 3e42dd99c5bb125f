using System;
using UnityEngine;

/// <summary>
/// 公会技能配置数据
/// </summary>
public class GuildSkillData
{
    /// <summary>
    /// The attribute ID and value below only apply to skills that grant an attribute once.
    /// </summary>
    public ushort usSkillID;      //ID
    public ushort usSkillLevel;   //等级
    public ushort usSkillType;    // 技能类型
    public string strSkillName;   //技能名字
    public UInt32 uilCostActivity;//升级需要的贡献度
    public UInt32 uiSkillAttNum; //属性数值，一次性获得属性的时候用的
    public UInt16 usSkillAttId; //属性ID，一次性获得属性的时候用的
    public string strSkillIcon;   //技能Icon
}
