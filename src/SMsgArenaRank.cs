/// <summary>
/// 竞技场排行的一行: 玩家基本信息和战斗力.
/// </summary>
public class SMsgArenaRank
{
    public SMsgRankBase RankBase;
    public uint uiBattleValue;

    public SMsgArenaRank(CMsg Msg)
    {
        // The rank base is read first, then the battle value from the bytes that follow.
        RankBase = new SMsgRankBase(Msg);
        Msg.Deserialize(ref uiBattleValue);
    }
}
