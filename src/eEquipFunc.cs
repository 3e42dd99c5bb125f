/// <summary>
/// Implicit values 0 to 4, with max at 5 after forge.
/// </summary>
public enum eEquipFunc
{
	intensify,
	through,
	advande,
	gem,
	forge,
	max,
}
