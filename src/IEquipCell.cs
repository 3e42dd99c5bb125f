/// <summary>
/// 装备格子的底图与品质框图名（EquipCellC 实现，BackFactory.equipCell）。
/// </summary>
public interface IEquipCell
{
    /// <summary>
    /// Takes the quality as a byte and returns a sprite name.
    /// </summary>
    string GetQualityName(byte quality);
    string GetEquipStateName();
    string GetBgNameByType(eEquip p);
}
