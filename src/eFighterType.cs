/// <summary>
/// Implicit values, from eFT_Player at 0 to eFT_Enemy at 5.
/// </summary>
public enum eFighterType
{
	eFT_Player,
	eFT_Pet,
	eFT_Totem,
	eFT_Base,
    eFT_Friend,
    eFT_Enemy,
}
