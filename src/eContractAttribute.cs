/// <summary>
/// Implicit values, from eID at 0 to eEnhanceExp at 7.
/// </summary>
public enum eContractAttribute
{
	eID,
	eLevel,
	eMainAttribute,
	eExtraAttribute,
	eForce,
	eLevelUpExp,
	eContractCost,
	eEnhanceExp,
}
