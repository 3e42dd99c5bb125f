/// <summary>
/// Implicit values, from eID at 0 to eCount at 10.
/// </summary>
public enum eGradeBoss
{
	eID,
	eSceneID,
	ePos,
	ePic,
	eLevel,
	eForce,
	eRewardList,
	eMonsterID,
	eUIPos,
	eUISize,
	eCount,
}
