/// <summary>
/// Fifteen implicit values, from GodTreeLV at 0 to DiamondReduceHours at 14.
/// </summary>
public enum eGodTreeAward
{
	GodTreeLV,
	LevelUpExp,
	TreeModelID,
	SnatchRewardID,
	RewardID,
	RewordPreview,
	RewordExp,
	RewordTime,
	FirstRewardID,
	FreeTimes,
	RefreshTime,
	BuyDiamondMax,
	DiamondConsumption,
	FreeReduceHours,
	DiamondReduceHours,
}
