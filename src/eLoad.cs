/// <summary>
/// Two enums: eLoadOfCityConfig numbers nineteen members 0 to 18, and eLoadType numbers nine
/// members 0 to 8.
/// </summary>
public enum eLoadOfCityConfig
{
	CultCostTime,
	MaxCultCount,
	MaxChallengeCount,
	VoteGoldCount,
	CultGoldCount,
	LoadDiamondCount,
	LoadGoldCount,
	MutePlayerMaxCount,
	MuteTime,
	MonsterId,
	VoteLimitTime,
	UpdateLoadTime,
	UpdateLoadDay,
	LordPosition,
	LordRotation,
	LordScale,
	LordFightSceneId,
	LordTitleId,
	UnlockLevel,
}
public enum eLoadType
{
	C,
	W,
	P,
	D,
	R,
	Sound,
	BGM_Scene_,
	H,
	B,
}
