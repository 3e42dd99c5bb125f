/// <summary>
/// Explicit, non-sequential values 3, 2 and 6, so 0 names no member.
/// </summary>
public enum eHeroType
{
	eZhanshi = 3,
	eChuidun = 2,
	eCike = 6,
}
