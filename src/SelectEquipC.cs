/*
 * Implements ISelectEquip by reading item config from GameConfig and account state from
 * CAccountData to build display text for an equipment entry. Bad input, meaning a null entry, a
 * zero equipment ID or an unknown item, logs an error and returns an empty string or 0 instead of
 * throwing.
 */
using System;
using UnityEngine;

public class SelectEquipC:ISelectEquip
{
    public SelectEquipC()
    {
    }
    public string GetItemNameByEd(CEquipData ed)
    {
        if (ed == null || ed.usEquipID == 0)
        {
            Debug.LogError("EquipData error");
            return string.Empty;
        }
        CItem cItem = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);
        if (cItem == null)
        {
            Debug.LogError("item error"+ed.usEquipID);
            return string.Empty;
        }

        return StringX.GetStringX(cItem.sName);
    }
    public byte GetLevelNameByEd(CEquipData ed)
    {
        if (ed == null || ed.usEquipID == 0)
        {
            Debug.LogError("EquipData error");
            return 0;
        }
        CItem cItem = Single<GameConfig>.Instance.GetItemInfo(ed.usEquipID);
        if (cItem == null)
        {
            Debug.LogError("item error" + ed.usEquipID);
            return 0;
        }

        return cItem.btLevel;
    }
    /// <summary>
    /// Returns empty for a zero value. Otherwise it returns the attribute's display name, indexed
    /// by its enum value in propertyTextArray, then " +" and the formatted value.
    /// </summary>
    public string GetAttrDesc(eAttribute eAttribute, float p)
    {
        if (p == 0)
        {
            return string.Empty;
        }
        string attrStr = MGUtility.GetAttributeStr(p, eAttribute);
        string text = Single<CUIManager>.Instance.propertyTextArray[(int)eAttribute] + " +" + attrStr;
        return text;
    }
    /// <summary>
    /// Uses the second colour code when the key is not in m_EquipKeyArray. For a listed key, the
    /// first code is used only when IsMeetSuitCount reports the count as met. The count and the
    /// localized suffix follow in either case.
    /// </summary>
    public string GetSuitColor(ulong key, ushort suitId, byte count)
    {
        bool isExit = false;
        for (int i = 0; i < Single<CAccountData>.Instance.m_EquipKeyArray.Length; i++)
        {
            if (Single<CAccountData>.Instance.m_EquipKeyArray[i] == key)
            {
                isExit = true;
                break;
            }
        }
        if (!isExit)
        {
            return "[808080]" + count + Language.Get(21011);
        }
        else
        {
            return (Single<CAccountData>.Instance.IsMeetSuitCount(suitId, count) ? "[3e0000]" : "[808080]") + count + Language.Get(21011);
        }
    }
}
