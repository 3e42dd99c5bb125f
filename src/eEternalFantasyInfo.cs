/// <summary>
/// Implicit values, from SceneID at 0 to BaodiID at 12.
/// </summary>
public enum eEternalFantasyInfo
{
	SceneID,
	Level,
	Experience,
	Gold,
	LevelBox,
	FightingCapacityDouble,
	BossDepict,
	PlayCount,
	FailCount,
	ResetCount,
	DreamStone,
	HPFixedRate,
	BaodiID,
}
