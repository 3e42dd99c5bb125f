/// <summary>
/// 宠物装备表（PetEquip.txt）的一行，GameConfig.PetEquipDic 的值类型；该表现已不读（VersionManager 跳过）。
/// </summary>
public class CPetEquip
{
}
