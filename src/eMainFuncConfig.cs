/// <summary>
/// WarPosition is 0, ArenaPosition is 1, ChallengePosition is 2, numbered implicitly.
/// </summary>
public enum eMainFuncConfig
{
	WarPosition,
	ArenaPosition,
	ChallengePosition,
}
