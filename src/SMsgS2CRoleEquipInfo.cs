/// <summary>
/// 掠夺对象的角色装备信息(掠夺数据的缓存类型, 代码中没有读取它的字段).
/// </summary>
public class SMsgS2CRoleEquipInfo
{
}
