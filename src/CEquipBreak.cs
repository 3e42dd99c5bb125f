/// <summary>
/// 装备突破表（EquipBreak.txt）的一行，CEquipBreakConfig 按 eEquipBreak 的列填入 GameConfig.EquipBreakDic（键为物品ID）。
/// </summary>
public class CEquipBreak
{
    public uint MaxValueOfBreak;        //突破所需经验，0 为不可突破
    public uint BaseValueOfBreak;       //作为材料时提供的基础经验
    public uint GoldCost;               //突破消耗的金币
    public ushort NewItemID;            //突破后的物品ID，0 为已到最高阶
}
