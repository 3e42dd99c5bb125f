//---------------------------Config enum---------------------------//
public enum eCfgMonsterAttribute
{
	/// <summary>
	/// Values are implicit, so AttributeType is 0 and Level is 1.
	/// </summary>
	AttributeType,
	Level,
	/// <summary>
	/// The eAT_ members follow from 2 onward and end with eAT_ValueXPoint at 35; inserting a member
	/// anywhere renumbers every member after it.
	/// </summary>
	eAT_MaxHealthPoint,
	eAT_ValueHealthPoint,
	eAT_LifeRecoverySpeed,
	eAT_LifeRecoveryNumber,
	eAT_Attack,
	eAT_Armor,
	eAT_CritValue,
	eAT_Tenacity,
	eAT_IgnoreArmorValue,
	eAT_Block,
	eAT_CritDamage,
	eAT_CritResist,
	eAT_DamageRate,
	eAT_DamageReduction,
	eAT_FireEnhancement,
	eAT_IceEnhancement,
	eAT_LightEnhancement,
	eAT_FireResist,
	eAT_IceResist,
	eAT_LightResist,
	eAT_AttackEnhancement,
	eAT_SkillOneEnhancement,
	eAT_SkillTwoEnhancement,
	eAT_SkillThreeEnhancement,
	eAT_SkillFourEnhancement,
	eAT_StiffValue,
	eAT_MoveSpeed,
	eAT_AttackSpeed,
	eAT_EngeryAttack,
	eAT_MaxEnergy,
	eAT_ValueEnergy,
	eAT_EnergyRecoverySpeed,
	eAT_MaxXPoint,
	eAT_ValueXPoint
}
