public enum eAttribute
{
    /// <summary>
    /// Values are attribute indices shared by attribute maps and tables; inserting a line shifts
    /// every later index.
    /// </summary>
    eAT_Attack = 0,             //攻击
	eAT_Armor,                  //防御
	eAT_IgnoreArmorValue,       //护甲吸收
	eAT_Block,                  //格挡
	eAT_DamageRate,             //伤害加成
	eAT_DamageReduction,        //伤害减免
	eAT_FireEnhancement,        //火焰强化
	eAT_FireResist,             //火焰抗性
	eAT_IceEnhancement,         //冰冻强化
	eAT_IceResist,              //冰冻抗性
	eAT_LightEnhancement,       //雷电强化
	eAT_LightResist,            //雷电抗性
	eAT_CritValue,              //暴击
	eAT_Tenacity,               //韧性
	eAT_CritDamage,             //暴伤
	eAT_CritResist,             //抗暴
	eAT_MaxHealthPoint,         //生命
	eAT_LifeRecoverySpeed,      //生命恢复速度
	eAT_LifeRecoveryNumber,     //生命恢复数量
	eAT_AttackEnhancement,      //一般攻击强化
	eAT_SkillOneEnhancement,    //技能一强化
	eAT_SkillTwoEnhancement,    //技能二强化
	eAT_SkillThreeEnhancement,  //技能三强化
	eAT_SkillFourEnhancement,   //技能四强化
	eAT_MaxXPoint,              //能量条上限
	eAT_StiffValue,             //僵直
	eAT_MoveSpeed,              //移动速度
	eAT_AttackSpeed,            //攻击速度
	eAT_EngeryAttack,           //能量攻击
	eAT_MaxEnergy,              //体力上限
	eAT_EnergyRecoverySpeed,    //体力恢复速度
    eAT_Vitality,               //体力
    eAT_Strength,               //力量
    eAT_Agility,                //敏捷
	eAT_PVPAmlifyDamage,        //pvp伤害放大
	eAT_PVPDamageReduction,     //pvp伤害减免
	/// <summary>
	/// Equals the number of attributes, 36, and can size per-attribute arrays.
	/// </summary>
	eAT_Max,
	eAT_ReplaceStiff,           //替换僵直
};

public enum eAttributeExtra
{
    /// <summary>
    /// Column indices for extra attribute data; eAE_Max equals the count.
    /// </summary>
    eAE_Attribute = 0,
    eAE_ExtraValue,
    eAE_ValidTime,		//效果药水多少秒后失效
    eAE_PassiveValue,		//被动属性
    eAE_Max
};
