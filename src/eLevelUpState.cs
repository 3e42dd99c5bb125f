/// <summary>
/// Implicit values, from can at 0 to none at 5.
/// </summary>
public enum eLevelUpState
{
	can,
	level,
	material,
	gold,
	maxLv,
	none
}
