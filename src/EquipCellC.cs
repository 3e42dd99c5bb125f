/*
 * Maps equipment data to cell sprite and label text: a quality frame name, the colored "already
 * equipped" text and a background sprite for each eEquip slot.
 */
using UnityEngine;

public class EquipCellC : IEquipCell
{

    public string GetQualityName(byte quality)
    {
        // The quality number is appended to "quality", so quality 3 gives "quality3".
        return "quality" + quality;
    }

    public string GetEquipStateName()
    {
		// "[fff200]" is an inline color tag that NGUI labels apply to the text after it.
		return "[fff200]"+Language.Get("ALREADY_EQUIP");
    }

    public string GetBgNameByType(eEquip p)
    {
        switch (p)
        {
            case eEquip.eEquip_Armet:
                return "toukui";
            case eEquip.eEquip_Plastron:
                return "xiongjia";
            case eEquip.eEquip_Cuish:
                return "tuijia";
            case eEquip.eEquip_Shoe:
                return "xiezi";
            case eEquip.eEquip_Necklace:
                return "xianglian";
            case eEquip.eEquip_Ring:
                return "jiezi";
            case eEquip.eEquip_Glove:
                return "gongxuon";
            case eEquip.eEquip_Weapon:
                return "wuqi";
            default:
                // An unknown slot logs an error and returns an empty sprite name.
                Debug.LogError("Type Error" + p);
                return string.Empty;
        }
		

    }
}
