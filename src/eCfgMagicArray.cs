/// <summary>
/// Eleven members with implicit values, so Level is 0 and Title is 10.
/// </summary>
public enum eCfgMagicArray
{
	Level,
	Name,
	Attribute,
	NeedItemID,
	NeedItenNum,
	RoleParticle,
	LevelUpCondition,
	PointID,
	MatNum,
	Des,
	Title,
}
