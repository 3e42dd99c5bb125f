/// <summary>
/// Explicit results 0, 1 and 2, so eDR_False is 0 and is the default.
/// </summary>
public enum eEditMemberResult
{
	eDR_False = 0,
	eDR_Success = 1,
	eDR_BeKick = 2,
}
