/// <summary>
/// Implicit values, from ePetID at 0 to eAttriTransRate at 7.
/// </summary>
public enum ePetLevel
{
	ePetID,
	eLevel,
	eType,
	eBaseExp,
	eLevelUpExp,
	eGoldCost,
	eLevelUpRate,
	eAttriTransRate,
}
