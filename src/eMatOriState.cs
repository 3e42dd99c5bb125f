/// <summary>
/// Implicit values, from can at 0 to none at 4.
/// </summary>
public enum eMatOriState
{
	can,
	vip,
	level,
	map,
	none
}
