/// <summary>
/// Values 0 to 13 in declaration order; these members carry no time units of their own.
/// </summary>
public enum eGuildWar
{
eWarOpen,			//跨服战开始
eWarEnd,			//跨服战结束
eDeclareWarNumber,	// 宣战次数
eDeclareWarCD,		// 交战冷却
eConfirmTime,		// 备战时间
eWarDuration,		// 跨服战持续时间
eSearchCD,			// 寻找冷却
eOccupationDuration,		// 占领时间
eOffensiveTime,		// 进攻时间
eOffensiveCD,		// 进攻CD
eOffensiveReward,	// 进攻奖励
eGuardianCD,		// 防守CD
eGuardianReward,	// 防守奖励
eGuardianRewardLimit,	// 防守奖励上限
}
