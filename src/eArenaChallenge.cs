public enum eArenaChallenge
{
	/// <summary>
	/// Column order of the arena challenge config; the index of each column is its value.
	/// </summary>
	eChallengeCD = 0,
	eChallengeLimit,
	eClearCD,				// 每次重置花的钻石
	eWinPoints,				// 胜利获得积分
	eLosePoints,			// 失败获得积分
	eVIPNoCD,				// VIPX无冷却时间
	eLevelLock,				// 纵坐标等级限制
}
