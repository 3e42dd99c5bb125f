/// <summary>
/// 读公会商店价格表 (Guildpricelist.txt), 填入 GameConfig.m_GuildPriceDic (键为物品ID).
/// </summary>
public class CGuildPriceConfig
{
    public void LoadCGuildPriceConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CGuildPrice price = new CGuildPrice();
            price.ItemID = csvReader[(int)eGuildPrice.eItemID].asUShort();
            // The DKP cost is kept as read, with no range check.
            price.NeedDKP = csvReader[(int)eGuildPrice.eNeedDKP].asUInt();
            // Keyed by the ItemID read from the row, so each item may have one price row only, and
            // loading twice repeats every key.
            Single<GameConfig>.Instance.m_GuildPriceDic.Add(price.ItemID, price);
        }
    }
}
