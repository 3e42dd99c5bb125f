public enum eCfgHero 
{
  /// <summary>
  /// Column order of the hero table; values are read positionally, so a column moves only if the
  /// table does.
  /// </summary>
  HeroID = 0,			                            //英雄ID
  ModleID,				                            //模型ID
  PictureID,			                            //图片ID
  Name,				                                //名字
  HeroType,				                            //英雄类型
  WeaponID,				                            //武器ID
  HurtSound,			                            //受击音效
  DeathSound,			                            //死亡音效
  Level,				                            //初始等级
  ActivityMax,                                      //活力值上限
  Floating,				                            //浮空状态
  Skill,				                            //技能组
  NeedItemStar,				                        //需求升星道具
  StarUpToHero,                                     //升星提升英雄
  LevelUpToHero,                                    //升级提升英雄
  LevelUpExp,                                       //升级消耗经验的基数
  EquipHoleNum,			                            //武装的可装备魔装数量
  Introduction,                                     //简介
  Radis,				                            //单位半径
  Size,					                            //单位大小
  Height,				                            //身高
 
  /// <summary>
  /// Each health, energy and X-point cap is followed by its conversion column.
  /// </summary>
  eAT_MaxHealthPoint,		                        //生命
  /// <summary>
  /// For example, a value of 5 means every 5 attribute points give 1 health.
  /// </summary>
  eAT_ValueHealthPoint,	                            //每几点属性=1生命

  /// <summary>
  /// The attribute columns here follow a different order from eAttribute, so do not cast between
  /// them.
  /// </summary>
  eAT_LifeRecoverySpeed,                            //生命恢复速度    
  eAT_LifeRecoveryNumber,                           //生命恢复数量
  eAT_Attack,			                            //攻击力
  eAT_Armor,							            //防御力
  eAT_CritValue,						            //暴击
  eAT_Tenacity,							            //韧性
  eAT_IgnoreArmorValue,					            //破甲
  eAT_Block,							            //格挡
  eAT_CritDamage,						            //暴伤
  eAT_CritResist,						            //抗暴
  eAT_DamageRate,						            //伤害加成
  eAT_DamageReduction,					            //伤害减免
  eAT_FireEnhancement,					            //火焰强化
  eAT_IceEnhancement,					            //冰冻强化
  eAT_LightEnhancement,					            //雷电强化
  eAT_FireResist,						            //火焰抗性
  eAT_IceResist,						            //冰冻抗性
  eAT_LightResist,						            //雷电抗性
  eAT_AttackEnhancement,				            //普攻攻击力加成
  eAT_SkillOneEnhancement,				            //技能1攻击力加成
  eAT_SkillTwoEnhancement,				            //技能2攻击力加成
  eAT_SkillThreeEnhancement,			            //技能3攻击力加成
  eAT_SkillFourEnhancement,				            //技能4攻击力加成
  eAT_StiffValue,						            //僵直
  eAT_MoveSpeed,						            //移动速度
  eAT_AttackSpeed,					                //攻击速度
  eAT_EngeryAttack,					                //能量攻击
  eAT_MaxEnergy,						            //体力上限
  /// <summary>
  /// Same pattern as eAT_ValueHealthPoint, applied to energy.
  /// </summary>
  eAT_ValueEnergy,						            //每几点属性=1体力
  eAT_EnergyRecoverySpeed,				            //体力恢复速度 
  eAT_MaxXPoint,						            //能量条上限
  /// <summary>
  /// Same pattern, applied to the X-point bar.
  /// </summary>
  eAT_ValueXPoint,						            //每几点属性=1能量
  /// <summary>
  /// Last column, read after the attribute block.
  /// </summary>
  eAT_HalfAutomatic,
};
