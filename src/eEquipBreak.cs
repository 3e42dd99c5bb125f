/// <summary>
/// Implicit values, from eItemID at 0 to eNewItemID at 4.
/// </summary>
public enum eEquipBreak
{
	eItemID,
	eMaxValueOfBreak,
	eBaseValueOfBreak,
	eGoldCost,
	eNewItemID
}
