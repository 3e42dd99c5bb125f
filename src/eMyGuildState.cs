/// <summary>
/// Main is 0, Members is 1, Apply is 2, and MAX is 3 after them.
/// </summary>
public enum eMyGuildState
{
	Main,
	Members,
	Apply,
	MAX,
}
