/// <summary>
/// 读装备突破表（EquipBreak.txt），填入 GameConfig.EquipBreakDic（键为物品ID）。
/// </summary>
public class CEquipBreakConfig
{
    public void LoadCEquipBreakConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            ushort itemID = csvReader[(int)eEquipBreak.eItemID].asUShort();
            CEquipBreak equipBreak = new CEquipBreak();
            equipBreak.MaxValueOfBreak = csvReader[(int)eEquipBreak.eMaxValueOfBreak].asUInt();
            equipBreak.BaseValueOfBreak = csvReader[(int)eEquipBreak.eBaseValueOfBreak].asUInt();
            equipBreak.GoldCost = csvReader[(int)eEquipBreak.eGoldCost].asUInt();
            // Stored as read from the row; nothing here checks that the ID exists in the item
            // table.
            equipBreak.NewItemID = csvReader[(int)eEquipBreak.eNewItemID].asUShort();
            // Dictionary.Add throws on a repeated item ID, so each item may have only one row, and
            // this loader must not run twice on the same dictionary.
            Single<GameConfig>.Instance.EquipBreakDic.Add(itemID, equipBreak);
        }
    }
}
