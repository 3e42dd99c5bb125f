using System;

public enum eCfgGuildSkill
{
   /// <summary>
   /// Column order of the guild skill table.
   /// </summary>
   SkillID = 0,			 //军团技能ID
   SkillLevel,           //技能等级
   SkillType,            //技能类型
   SkillName,            //技能名字
   LevelUPCost,           //技能升级消费
   Attribute,            //技能属性
   SkillIcon,            //技能图标
}
