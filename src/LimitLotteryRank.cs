/// <summary>
/// 限时抽奖积分榜的一行: 排名玩家和他的积分.
/// 消息中的顺序: 排行玩家 (见 SMsgRankBase), 积分(u32).
/// </summary>
public class LimitLotteryRank
{
    public SMsgRankBase RankBase;
    public uint uiRewardScore;

    public LimitLotteryRank(CMsg Msg)
    {
        RankBase = new SMsgRankBase(Msg);
        uiRewardScore = Msg.PopU32();
    }
}
