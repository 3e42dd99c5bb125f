/*
 * Declares equipment queries, mostly keyed by CEquipData: attribute maps (main, assistant,
 * random), part and equip types, current, next and default level entries, experience text and
 * percentage, and checks by item id or equipment data.
 */
using System.Collections.Generic;

/// <summary>
/// 装备的等级信息、属性和强化判断（EquipFunc 实现，BackFactory.equipFunc）。
/// </summary>
public interface IEquip
{
    bool IsNeedLevel(ulong itemID);
    /// <summary>
    /// Returns its results only through out parameters: an int count, a map from coin type to uint,
    /// and a map from ushort to ushort.
    /// </summary>
    void AutoLevelUp(ulong itemID, out int upCount, out Dictionary<CAccountData.eCoinType, uint> goldDic, out Dictionary<ushort, ushort> itemDic);
    Dictionary<eAttribute, float> GetMainAttr(CEquipData data);
    Dictionary<eAttribute, float> GetAssistantAttr(CEquipData data);
    Dictionary<eAttribute, float> GetRandomAttr(CEquipData data);
    byte GetPartType(CEquipData ed);
    CEquipLevel GetDefEquipLevelById(ushort id);
    CEquipLevel GetNextEquipLevel(CEquipData ed);
    CEquipLevel GetCurrentEquipLevel(CEquipData ed);
    bool IsNeedEquipPut(CEquipData ed);
    CItem GetItemByEd(CEquipData ed);
    byte GetEquipType(CEquipData ed);
    string GetExpDesc(CEquipData ed);
    float GetExpPercent(CEquipData ed);
}
