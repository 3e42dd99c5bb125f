/// <summary>
/// Values count from train at 0, and Max is 4, after forge.
/// </summary>
public enum eEquipFuncType
{
	train, 
	intensify,
	gem,
	forge,
	Max,
}
