/// <summary>
/// Implicit values, from can at 0 to limit at 4.
/// </summary>
public enum eRefineState
{
	can,
	gold,
	mat,
	lockMat,
	limit,
}
