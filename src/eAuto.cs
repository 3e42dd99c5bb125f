/// <summary>
/// None is 0 and Auto is 1; MAX is 2, the count of the two states.
/// </summary>
public enum eAuto
{
	None = 0,
	Auto,
	MAX
}
