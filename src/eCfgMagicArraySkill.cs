/// <summary>
/// Implicit values run from PointID as 0 to UnlockLevel as 10.
/// </summary>
public enum eCfgMagicArraySkill
{
	PointID,
	Name,
	PictureID,
	Introduction,
	Attribute,
	Formula,
	LevelCap,
	Index,
	NeedItemID,
	NeedItenNum,
	UnlockLevel,
}
