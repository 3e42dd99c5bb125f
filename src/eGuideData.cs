/// <summary>
/// Implicit values, from eHeroType at 0 to eHero at 8.
/// </summary>
public enum eGuideData
{
	eHeroType,
	eLevel,
	eEquip,
	eFashion,
	eWing,
	eSkill,
	ePet,
	eArtifact,
	eHero,
}
