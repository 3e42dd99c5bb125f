using UnityEngine;

// 技能信息
public class CSkillInfo
{
    public ushort   usSkillID;          // 技能ID         
    public string   PictureName;	// 技能图片信息
    public byte     btLevel;            // 技能等级 
    public byte     btNeedLv;           // 需要角色等级
    /// <summary>
    /// Group number for combined skills. Only one combined skill can be learned per group.
    /// </summary>
    public byte     btGroup;            // 合成群编号,同一群编号只能学一种合成技能
    public ushort   NeedMP;             // 单次使用MP消耗
    public float    fEffectTime;        // 技能效果持续时间
    public string   Name;               // 技能名字
    public string   Condition;          // 使用条件 
    public string   Introduction;       // 技能介绍
    public uint     uiBattleValue;      // 技能带来的战斗力数值
    public uint     iGold;              // 学习该技能所需金币的数值
    public uint     iGem;               // 学习该技能所需的点券的数值
    /// <summary>
    /// Skill ID that can be learned as an upgrade once the player's level is above this skill's
    /// level.
    /// </summary>
    public ushort   usLevelupSkill;     // 玩家的等级高于该技能对应的等级后,可进阶学习的技能ID
    public byte     btIndex;             // 技能在技能列表里排序的编号
}
