/*
 * Parses the suit table into per-suit bonus maps keyed by the number of pieces needed. The outer
 * map for a suit is created on that suit's first row.
 */
using System.Collections.Generic;

/// <summary>
/// 读装备套装表（EquipSuit.txt）：每行是一个套装凑齐若干件时的属性，填入 GameConfig.m_equipSuitDic（套装ID → 件数 → 属性），
/// 套装包含的物品填入 m_equipSuitItemDic。
/// </summary>
public class CEquipSuitConfig
{
    public void LoadCEquipSuitConfig(string text)
    {
        GameConfig gameConfig = Single<GameConfig>.Instance;
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            ushort suitID = csvReader[(int)eEquipSuit.eSuitID].asUShort();
            byte needCount = csvReader[(int)eEquipSuit.eNeedCount].asByte();
            if (!gameConfig.m_equipSuitDic.ContainsKey(suitID))
            {
                gameConfig.m_equipSuitDic.Add(suitID, new Dictionary<byte, Dictionary<eAttribute, float>>());
            }
            // Indexer assignment lets a repeated suit-and-count row replace the earlier one
            // instead of throwing.
            gameConfig.m_equipSuitDic[suitID][needCount] = csvReader[(int)eEquipSuit.eAttribute].asAttr_FloatDic('|', '=');
            // 各行的物品列表相同，取第一行的。
            if (!gameConfig.m_equipSuitItemDic.ContainsKey(suitID))
            {
                gameConfig.m_equipSuitItemDic.Add(suitID, csvReader[(int)eEquipSuit.eItemList].asUShortList('|'));
            }
        }
    }
}
