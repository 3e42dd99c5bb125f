/// <summary>
/// Implicit values, from eSuitID at 0 to eItemList at 3.
/// </summary>
public enum eEquipSuit
{
	eSuitID,
	eNeedCount,
	eAttribute,
	eItemList,
}
