/// <summary>
/// Three slots take 0 to 2 with eFashionNum at 3, plus quality bounds 11 and 56.
/// </summary>
public enum eFashion
{
	eFashionWeapon = 0,
	eFashionArmor = 1,
	eFashionWing = 2,
	eFashionNum = 3,

	eFashionMinQuality = 11,
	eFashionMaxQuality = 56,
}
