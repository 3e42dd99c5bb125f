/// <summary>
/// Nine implicitly numbered members, from WingID at 0 to type at 8.
/// </summary>
public enum eCfgWing
{
	WingID,
	Name,
	ModleID,
	Position,
	Rotation,
	Size,
	Attribute,
	Price,
	type
}
