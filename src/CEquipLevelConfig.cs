/*
 * Parses the equipment level table and groups the rows by item ID, appending them in file order.
 * Attribute and currency cells go through AttrDic and CoinDic, which turn empty or NULL cells into
 * empty maps. Material and limit cells are parsed directly. Each item's levels must be listed in
 * ascending order starting at 0, so that the list index equals the level.
 */
using System.Collections.Generic;

/// <summary>
/// 读装备等级表（EquipLevel.txt）：每件装备的各级按表中顺序放进 GameConfig._equipLevelInfo，列表序号即强化等级。
/// </summary>
public class CEquipLevelConfig
{
    public void LoadCEquipLevelConfig(string text)
    {
        Dictionary<ushort, List<CEquipLevel>> equipLevelInfo = Single<GameConfig>.Instance._equipLevelInfo;
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CEquipLevel equipLevel = new CEquipLevel();
            equipLevel.ItemID = csvReader[(int)eEquipLevel.eItemID].asUShort();
            equipLevel.Level = csvReader[(int)eEquipLevel.eLevel].asByte();
            equipLevel.MainAttribute = AttrDic(csvReader[(int)eEquipLevel.eMainAttribute]);
            equipLevel.AssistantAttribute = AttrDic(csvReader[(int)eEquipLevel.eViceAttribute]);
            equipLevel.NeedLevelGold = CoinDic(csvReader[(int)eEquipLevel.eNeedLevelGold]);
            equipLevel.NeedThroughGold = CoinDic(csvReader[(int)eEquipLevel.eNeedThroughGold]);
            // Material cells hold item=count pairs joined by '|'; for example, 1001=5|1002=2 gives
            // two materials.
            equipLevel.NeedLevelItem = csvReader[(int)eEquipLevel.eNeedLevelItem].asUShort_UShortDic('|', '=');
            equipLevel.NeedThrough = csvReader[(int)eEquipLevel.eNeedThrough].asUShort_UShortDic('|', '=');
            equipLevel.PartType = csvReader[(int)eEquipLevel.ePartType].asByte();
            equipLevel.Suit = csvReader[(int)eEquipLevel.eSuit].asUShort();
            equipLevel.Through = csvReader[(int)eEquipLevel.eThrough].asByte();
            equipLevel.Base = csvReader[(int)eEquipLevel.eBase].asByte();
            equipLevel.Addition = csvReader[(int)eEquipLevel.eAddition].asByte();
            equipLevel.limit = csvReader[(int)eEquipLevel.elimit].asByte_UShortDic('|', '=');
            equipLevel.NeedRefineGold = CoinDic(csvReader[(int)eEquipLevel.eNeedRefineGold]);
            equipLevel.NeedRefineItem = csvReader[(int)eEquipLevel.eNeedRefineItem].asUShort_UShortDic('|', '=');
            equipLevel.usLockMatID = csvReader[(int)eEquipLevel.eLockMat].asUShort();
            equipLevel.DecomGold = csvReader[(int)eEquipLevel.eDecomGold].asUInt();
            equipLevel.DecomItem = csvReader[(int)eEquipLevel.eDecomItem].asUShortList('|');
            List<CEquipLevel> list;
            // The first row of an item creates its list and later rows append to it, so a repeated
            // level row becomes an extra index and shifts every level after it.
            if (!equipLevelInfo.TryGetValue(equipLevel.ItemID, out list))
            {
                list = new List<CEquipLevel>();
                equipLevelInfo.Add(equipLevel.ItemID, list);
            }
            list.Add(equipLevel);
        }
    }

    /// <summary>
    /// 表中 NULL 或空格为空表。
    /// </summary>
    private Dictionary<eAttribute, float> AttrDic(CStringCovert cell)
    {
        // Checked before parsing, so cells marked NULL give an empty map instead of going to the
        // pair parser.
        if (string.IsNullOrEmpty(cell.asString()) || cell.asString() == "NULL")
        {
            return new Dictionary<eAttribute, float>();
        }
        return cell.asAttr_FloatDic('|', '=');
    }

    private Dictionary<CAccountData.eCoinType, uint> CoinDic(CStringCovert cell)
    {
        // Same empty and NULL rule as AttrDic, but with coin-type keys; for example, a cell of
        // 1=500 gives one entry costing 500 of coin type 1.
        if (string.IsNullOrEmpty(cell.asString()) || cell.asString() == "NULL")
        {
            return new Dictionary<CAccountData.eCoinType, uint>();
        }
        return cell.asCoin_UintDic('|', '=');
    }
}
