/// <summary>
/// 选中装备的名字、等级和属性文字（SelectEquipC 实现，BackFactory.selectEquip）。
/// </summary>
public interface ISelectEquip
{
    string GetItemNameByEd(CEquipData ed);
    /// <summary>
    /// Returns a byte value for the given equipment data.
    /// </summary>
    byte GetLevelNameByEd(CEquipData ed);
    string GetAttrDesc(eAttribute eAttribute, float p);
}
