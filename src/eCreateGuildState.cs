/// <summary>
/// Create is 0 and Join is 1 by implicit numbering.
/// </summary>
public enum eCreateGuildState
{
	Create,
	Join,
}
