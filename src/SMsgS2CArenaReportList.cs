/*
 * Reads the arena battle-report list. A u16 count comes first, then each report's six fields in
 * declaration order. The list is created only when the count is non-zero, so callers must handle
 * null.
 */
using System.Collections.Generic;

/// <summary>
/// 竞技场战报列表; 没有战报时列表为 null.
/// </summary>
public class SMsgS2CArenaReportList
{
    /// <summary>
    /// 一条战报: 自己与对手的名字和排名, 对手英雄, bIsWin 1 胜 0 负.
    /// </summary>
    public class SArenaReport
    {
        public string PlayerName;
        public uint uiArenaIndex;
        public byte bIsWin;
        public ushort usOppoHeroID;
        public string OpponentName;
        public uint uiOpponentIndex;
    }

    public List<SArenaReport> m_ArenaReportsList;

    public SMsgS2CArenaReportList(CMsg Msg)
    {
        ushort count = Msg.PopU16();
        // With no reports, nothing more is read and m_ArenaReportsList stays null instead of
        // becoming an empty list.
        if (count == 0)
        {
            return;
        }
        // The capacity is preset to the count, so adding the reports never resizes the list.
        m_ArenaReportsList = new List<SArenaReport>(count);
        for (ushort i = 0; i < count; i++)
        {
            SArenaReport report = new SArenaReport();
            // Reads the player name and rank, the result byte, the opponent hero, and the opponent
            // name and rank.
            Msg.Deserialize(ref report.PlayerName).Deserialize(ref report.uiArenaIndex).Deserialize(ref report.bIsWin)
                .Deserialize(ref report.usOppoHeroID).Deserialize(ref report.OpponentName).Deserialize(ref report.uiOpponentIndex);
            m_ArenaReportsList.Add(report);
        }
    }
}
