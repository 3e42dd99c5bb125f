/// <summary>
/// equip is 0, resolve is 1, and Max is 2.
/// </summary>
public enum eEquipMainFuncType
{
	equip, 
	resolve,
	Max,
}
