/// <summary>
/// 读公会战配置表 (GuildWar.txt), 一行数据, 写入 GameConfig.m_GuildWar.
/// </summary>
public class CGuildWarConfig
{
    public void LoadCGuildWarConfig(string text)
    {
        // Fills the object GameConfig already holds instead of making a new one, so any reference
        // to it sees the loaded values.
        CGuildWar guildWar = Single<GameConfig>.Instance.m_GuildWar;
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        // Each row overwrites the same fields, so with several rows the last one wins, and an
        // empty table leaves the fields as they were.
        while (csvReader.Next)
        {
            guildWar.WarOpen = csvReader[(int)eGuildWar.eWarOpen].asUInt();
            guildWar.WarEnd = csvReader[(int)eGuildWar.eWarEnd].asUInt();
            guildWar.DeclareWarNumber = csvReader[(int)eGuildWar.eDeclareWarNumber].asUInt();
            guildWar.DeclareWarCD = csvReader[(int)eGuildWar.eDeclareWarCD].asUInt();
            guildWar.ConfirmTime = csvReader[(int)eGuildWar.eConfirmTime].asUInt();
            guildWar.WarDuration = csvReader[(int)eGuildWar.eWarDuration].asUInt();
            guildWar.SearchCD = csvReader[(int)eGuildWar.eSearchCD].asFloat();
        }
    }
}
