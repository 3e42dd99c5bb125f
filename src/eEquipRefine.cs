/// <summary>
/// Implicit values, from eItemID at 0 to eGold at 4.
/// </summary>
public enum eEquipRefine
{
	eItemID,
	eRefineLevel,
	eRefineAttribute,
	eMaterialsID,
	eGold,
}
