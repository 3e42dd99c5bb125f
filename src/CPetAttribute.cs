using System.Collections.Generic;

/// <summary>
/// 宠物属性表（PetAttribute.txt）的一行：某宠物在某品质的属性公式、资质范围和升品消耗。
/// CPetAttributeConfig 按 ePetAttribute 的列填入 GameConfig.PetAttributeDic（键为 SPetAttributeKey）。
/// </summary>
public class CPetAttribute
{
    public uint uiNeedGold;             //升到这一品质的金币
    public ushort usNeedItemID;         //升到这一品质的材料
    public ushort usNeedItemCount;
    public Dictionary<byte, ushort> MinAptitudeDic;     //最小资质（eAttribute = 值）
    public Dictionary<byte, ushort> MaxAptitudeDic;     //最大资质
    /// <summary>
    /// 各资质属性随等级的公式，四个系数见 MGUtility.GetFormulaResult。
    /// </summary>
    public Dictionary<eAttribute, float[]> AttributeDic = new Dictionary<eAttribute, float[]>();
}
