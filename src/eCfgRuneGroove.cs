/// <summary>
/// Four implicit values, from Type as 0 to Coordinate as 3.
/// </summary>
public enum eCfgRuneGroove
{
	Type,
	Index,
	UnlockLevel,
	Coordinate,
}
