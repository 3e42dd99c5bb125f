/// <summary>
/// level takes 0 and id takes 1 by implicit numbering.
/// </summary>
public enum eForeNotice
{
	level,
	id,
}
