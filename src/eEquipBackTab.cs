/// <summary>
/// Max is 3, matching the count of the three tabs before it.
/// </summary>
public enum eEquipBackTab
{
	Weapon,
	Jewelry,
	Armor,
	Max,
}
