/// <summary>
/// empty is 0, level is 1, vip is 2, and cannot is fixed at 255.
/// </summary>
public enum eLimitType
{
	empty,
	level,
	vip,
	cannot = 255,
}
