/// <summary>
/// Implicit values, from ePetEquipID at 0 to eAttribute at 7.
/// </summary>
public enum ePetEquip
{
	ePetEquipID,
	eLevel,
	eType,
	eBaseExp,
	eLevelUpExp,
	eGoldCost,
	eLevelUpRate,
	eAttribute,
}
