/*
 * Turns each tab-separated row into a CPetAttribute keyed by pet ID and quality: a gold and item
 * cost, per-attribute aptitude bounds, and one formula array for each attribute whose minimum
 * aptitude is listed.
 */
using System.Collections.Generic;

/// <summary>
/// 读宠物属性表（PetAttribute.txt），填入 GameConfig.PetAttributeDic。
/// 每个资质属性的公式在以该属性名（eAttribute）为标题的列中，写作“a|b|c|d”。
/// </summary>
public class CPetAttributeConfig
{
    public void LoadCPetAttributeConfig(string text)
    {
        CSVReader csvReader = new CSVReader(text, '\t', 2);
        while (csvReader.Next)
        {
            CPetAttribute petAttribute = new CPetAttribute();
            ushort petID = csvReader[(int)ePetAttribute.ePetID].asUShort();
            byte quality = csvReader[(int)ePetAttribute.eQuality].asByte();
            petAttribute.uiNeedGold = csvReader[(int)ePetAttribute.eNeedGold].asUInt();
            // If the cell lists several item=count pairs, each pass overwrites the previous one,
            // so only the last pair is kept.
            foreach (KeyValuePair<ushort, ushort> item in csvReader[(int)ePetAttribute.eNeedItem].asUShort_UShortDic('|', '='))
            {
                petAttribute.usNeedItemID = item.Key;
                petAttribute.usNeedItemCount = item.Value;
            }
            petAttribute.MinAptitudeDic = csvReader[(int)ePetAttribute.eMinAptitude].asByte_UShortDic('|', '=');
            petAttribute.MaxAptitudeDic = csvReader[(int)ePetAttribute.eMaxAptitude].asByte_UShortDic('|', '=');
            // The min-aptitude keys decide which formula columns are read; an attribute listed
            // only in the max column gets no formula.
            foreach (byte key in petAttribute.MinAptitudeDic.Keys)
            {
                eAttribute attribute = (eAttribute)key;
                // The byte key is cast to eAttribute and its enum name selects the column by
                // header, so key values and header names must match.
                petAttribute.AttributeDic.Add(attribute, csvReader[attribute.ToString()].asFloatArray('|'));
            }
            Single<GameConfig>.Instance.PetAttributeDic.Add(new SPetAttributeKey(petID, quality), petAttribute);
        }
    }
}
