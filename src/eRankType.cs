/// <summary>
/// RankType_None is 0; the real types take 1 to 9.
/// </summary>
public enum eRankType
{
    RankType_None,
    RankType_Arena,        // 竞技场排名
    RankType_BattleValue,  // 战斗力
    RankType_Level,        // 等级
    RankType_Point,        // 铂金币榜
    RankType_BossDamage,   // 伤害统计
    RankType_CityVote,     // 人气榜
    RankType_Glory,        // 荣耀榜
    RankType_Shame,        // 耻辱榜
    RankType_PvP,          // 血色竞技场

    /// <summary>
    /// RankingListMax is 1000 and sits apart from the types 0 to 9.
    /// </summary>
    RankingListMax = 1000,
}
