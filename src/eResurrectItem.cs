/// <summary>
/// Item is 0, Diamond 1, None 2; None is not the default value.
/// </summary>
public enum eResurrectItem
{
	Item,//用道具复活
	Diamond,//用水晶复活
	None,
}
