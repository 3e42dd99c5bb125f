/// <summary>
/// MyGuild is 0 and Create is 1 by implicit numbering.
/// </summary>
public enum eGuildState
{
	MyGuild,
	Create,
}
