/// <summary>
/// Implicit sequential values from eID at 0 through eMaxContract at 23, so reordering members
/// changes their numbers.
/// </summary>
public enum eContract
{
	eID,
	eName,
	eIconName,
	eTime,
	eRarity,
	eModel,
	eUISize,
	eUIRotation,
	eLevelCap,
	eHeroID,
	eContractSkill01,
	eContractSkill02,
	eContractSkill01Name,
	eContractSkill01Condition,
	eContractSkill03,
	eContractSkill03Name,
	ContractSkill03Condition,
	eContractSkill04,
	ContractSkill04Name,
	ContractSkill04Condition,
	eContractTime,
	eCD,
	ePublicCD,
	eMaxContract,
}
