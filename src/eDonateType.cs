/// <summary>
/// Explicit values 1 to 3, so default(eDonateType), which is 0, names no member.
/// </summary>
public enum eDonateType
{
	Primary = 1,
	Intermediate = 2 ,
	Advanced = 3
}
