/// <summary>
/// none is 0, level is 1, vip is 2, and cannot is fixed at 255.
/// </summary>
public enum eRefineLimit
{
	none,
	level,
	vip,
	cannot = 255,
}
