/// <summary>
/// Explicit values 1 to 4, so the default 0 names no member.
/// </summary>
public enum eMetallurgy
{
	Goin = 1,
	Gem = 2,
	Prop = 3,
	Consume = 4
}
