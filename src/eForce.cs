/// <summary>
/// Implicit values: eSceneType is 0, eForceDiff is 1, eForceDiffRate is 2.
/// </summary>
public enum eForce
{
	eSceneType,
	eForceDiff,
	eForceDiffRate,
}
