/// <summary>
/// 读公会捐献表 (Donate.txt, 列见 eDonate), 每档用 GameConfig.GetGuildDonate 建成捐献对象, 填入 GameConfig.m_DonateDic.
/// 个人奖励和花费格式为 "货币类型,数量", 条件格式为 "条件=数值|...".
/// </summary>
public class DonateConfig
{
    public void LoadDonateConfig(string text)
    {
        GameConfig config = Single<GameConfig>.Instance;
        // Reads tab-separated rows; each column is picked by its eDonate index.
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            // The type read from each row is both the first argument to GetGuildDonate and the key
            // in m_DonateDic.
            eDonateType type = (eDonateType)csvReader[(int)eDonate.eDonateType].asByte();
            CGuildDonate donate = config.GetGuildDonate(type,
                csvReader[(int)eDonate.eTypeName].asString(),
                csvReader[(int)eDonate.eLegionReward].asUInt(),
                config.GetSCoin(csvReader[(int)eDonate.ePersonReward].asUIntArray(',')),
                csvReader[(int)eDonate.eExp].asUInt(),
                config.GetSCoin(csvReader[(int)eDonate.eConsume].asUIntArray(',')),
                csvReader[(int)eDonate.eCount].asByte(),
                csvReader[(int)eDonate.ePic].asString(),
                csvReader[(int)eDonate.eLimit].asByte_UShortDic('|', '='));
            // Dictionary.Add throws on a repeated key, so each donate type may appear in only one
            // row.
            config.m_DonateDic.Add(type, donate);
        }
    }
}
