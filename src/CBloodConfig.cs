/*
 * Parses the blood table row by row into a three-level dictionary. The type and point levels are
 * created on first use, so each row only has to add its own level entry.
 */
using System.Collections.Generic;

/// <summary>
/// 读血统表（Blood.txt），填入 GameConfig.m_Blood（血统类型 → 点位 → 等级）。
/// </summary>
public class CBloodConfig
{
    public void LoadCBloodConfig(string text)
    {
        Dictionary<byte, Dictionary<byte, Dictionary<byte, CBlood>>> bloodDic = Single<GameConfig>.Instance.m_Blood;
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            byte type = csvReader[(int)eBlood.eBloodType].asByte();
            byte point = csvReader[(int)eBlood.ePointIndex].asByte();
            byte level = csvReader[(int)eBlood.ePointLevel].asByte();
            CBlood blood = new CBlood();
            blood.PointName = csvReader[(int)eBlood.ePointName].asString();
            // Pairs are joined by '|' with '=' between key and value; for example, 1=50|2=30 gives
            // two entries.
            blood.PointAttribute = csvReader[(int)eBlood.ePointAttribute].asByte_UShortDic('|', '=');
            blood.MaterialsID = csvReader[(int)eBlood.eMaterialsID].asUShort();
            blood.MaterialsNum = csvReader[(int)eBlood.eMaterialsNum].asUShort();
            blood.IsLastPoint = csvReader[(int)eBlood.eIsLastPoint].asByte();
            blood.PointDesc = csvReader[(int)eBlood.ePointDesc].asString();
            blood.MaxLevel = csvReader[(int)eBlood.eMaxLevel].asByte();
            // The position is read as three comma-separated components.
            blood.PointPos = csvReader[(int)eBlood.ePointPos].asVector3(',');
            if (!bloodDic.ContainsKey(type))
            {
                bloodDic.Add(type, new Dictionary<byte, Dictionary<byte, CBlood>>());
            }
            if (!bloodDic[type].ContainsKey(point))
            {
                bloodDic[type].Add(point, new Dictionary<byte, CBlood>());
            }
            // Dictionary.Add throws on a repeated type, point and level, so each combination may
            // appear only once; loading into an already filled m_Blood throws the same way.
            bloodDic[type][point].Add(level, blood);
        }
    }
}
