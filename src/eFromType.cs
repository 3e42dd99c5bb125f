/// <summary>
/// Implicit values, from eFT_System at 0 to eFT_Player at 3.
/// </summary>
public enum eFromType
{
	eFT_System,
	eFT_Arena,
	eFT_Guild,
	eFT_Player,
}
