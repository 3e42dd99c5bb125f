/// <summary>
/// 宠物等级表（PetLevel.txt）的一行，GameConfig.PetLevelDic 的值类型；该表现已不读（VersionManager 跳过）。
/// </summary>
public class CPetLevel
{
}
