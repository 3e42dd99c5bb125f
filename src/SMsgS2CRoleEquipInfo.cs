/// <summary>
/// 掠夺对象的角色装备信息(掠夺数据的缓存类型, 当前没有读取的字段).
/// </summary>
public class SMsgS2CRoleEquipInfo
{
}
